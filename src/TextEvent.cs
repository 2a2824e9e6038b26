/*
 * Data types for scripted text. A TextEvent asset names an event and holds a list of TextParameter
 * entries, each with a character, situation, position, text, tags and colour.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TextParameter
{
	public SelectCharacter character;
	public SelectSituation situation;
	[Range(0,2)]
	public int text_position = 0;
	[TextArea(3,3)]
	public string text;
	public List<TextTag> tags;
	public Color text_color = Color.white;
}

[System.Serializable]
public class TextTag
{
	[Tooltip("おぱんつ")]
	public string tag_code;
	public string target;
}

public class TextEvent : ScriptableObject
{
	public string event_name;
	public bool text_log = true;
	public List<TextParameter> parameters = new List<TextParameter>();
}
