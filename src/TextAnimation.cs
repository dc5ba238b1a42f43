/*
 * Forwards a string to the EasyFontTextMesh on FontMeshObj.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour {
	public GameObject FontMeshObj;
	public void SetText(string TEXT)
	{
		EasyFontTextMesh e = FontMeshObj.GetComponent<EasyFontTextMesh>();
		e.Text = TEXT;
	}
}
