using UnityEngine;

public class MovingObject : MonoBehaviour {
		
		
		public Transform    TargetPosition;
		
		private Vector3 StartPosition; 
		
		public float speed = 5.0f;
		public bool moveToTarget = true;
		// Use this for initialization
		void Start () {
		
		StartPosition = this.transform.position;
		
		}
		
		// Update is called once per frame
		void Update () {
		
		Debug.Log (this.transform);
		
		// Exact position equality; MoveTowards lands exactly on the target, so the turn is
		// detected.
		if (this.transform.position == TargetPosition.position)
		{
			moveToTarget = false;
		}
		if (this.transform.position == StartPosition)
		{
			moveToTarget = true;
		}
		
		if(moveToTarget)
		{
			// move towards the target
			this.transform.position = Vector3.MoveTowards(this.transform.position ,TargetPosition.position  , speed * Time.deltaTime);
		}
		else
		{
			// move back towards the start
			this.transform.position = Vector3.MoveTowards(this.transform.position , StartPosition , speed * Time.deltaTime);
		}
	}
}
