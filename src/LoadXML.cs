/*
 * Downloads a recommended-games XML when the scene starts and adds one entry to RecomendedGames
 * for each moregames/link node. It then picks a random entry whose title differs from
 * thisGameName, downloads that entry's thumbnail into this object's RawImage and enables its
 * Button. GoGameLink opens the chosen link, and ShowMoreGames slides the panel in or out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class LoadXML : MonoBehaviour
{
		//RANODM SELECTION OF MORE GAMES
		public static LoadXML 	instance;
		[Serializable]
		public struct moreGamesLnks
		{
				public string	gameTitle;
				public string	gameThumb;
				public string 	gameLink;
		}
		public string thisGameName;
		private 	int	whichGame;
		public 	List<moreGamesLnks>	RecomendedGames;
		void Awake()
		{
			CreateInstance();
		}
		// Use this for initialization
		void CreateInstance()
		{
			if(instance == null)
			{
				instance = this;
			}
		}
		
		IEnumerator Start ()
		{
				string url = "http://www.moregames-links.example/links/moregames.xml";
				WWW www = new WWW (url);
				yield return www;
			if (www.error == null) {
				Debug.Log ("Loaded following XML " + www.data);
				XmlDocument xmlDoc = new XmlDocument ();
				// With no resolver set, parsing fetches no external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml (www.data);
				ProcessLinks (xmlDoc.SelectNodes ("moregames/link"));

			} else {
				Debug.Log ("ERROR: " + www.error);
			}
		}
		
		void ProcessLinks (XmlNodeList nodes)
		{
				foreach (XmlNode node in nodes)
				{
						// Each link node needs title, image and urllink children; a missing one
						// makes SelectSingleNode return null, and reading its InnerText throws.
						RecomendedGames.Add (new moreGamesLnks
				{
						gameTitle = node.SelectSingleNode ("title").InnerText,
						gameThumb = node.SelectSingleNode ("image").InnerText,
						gameLink = node.SelectSingleNode ("urllink").InnerText
				});
				}
				FindRandomGame ();
		}
		public void FindRandomGame()
		{
			// Returns when the list is empty or holds only this game, so the retry loop below
			// cannot run forever.
			if(!RecomendedGames.Exists(game => game.gameTitle != thisGameName))
			{
				return;
			}
			whichGame = UnityEngine.Random.Range(0,RecomendedGames.Count);
			while(thisGameName == RecomendedGames[whichGame].gameTitle)
			{
				whichGame = UnityEngine.Random.Range(0,RecomendedGames.Count);
			}
			StartCoroutine(LinkShow());
		}
		IEnumerator LinkShow()
		{
			Texture2D texture = new Texture2D(256,256);
			WWW www = new WWW(RecomendedGames[whichGame].gameThumb);
			yield return www;
			// LoadImageIntoTexture resizes the 256x256 placeholder to the downloaded image's size.
			www.LoadImageIntoTexture(texture);
			GetComponent<RawImage>().texture = texture;
			gameObject.GetComponent<Button>().interactable = true;
			yield return new WaitForSeconds(0.5f);
		}
		public void ShowMoreGames(bool value)
		{
			if(value)
			{
				GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
			}
			else
			{
				GetComponent<GEAnim>().MoveOut(eGUIMove.Self);
			}
		}

		public void GoGameLink()
		{
			Application.OpenURL(RecomendedGames[whichGame].gameLink);
		}
}
