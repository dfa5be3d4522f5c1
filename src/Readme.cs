/*
 * Serializable asset holding an icon, title, layout flag and text sections with link fields.
 */
using UnityEngine;

#pragma warning disable 414
public class Readme : ScriptableObject
{
	public Texture2D icon;
	public string title;
	public Section[] sections;
	public bool loadedLayout;

	[System.Serializable]
	public class Section
	{
		public string heading, text, linkText, url;
	}
}
