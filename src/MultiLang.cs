/*
 * Fills the attached UILabel from TextContainer by textID one frame after start: table 1 on Korean
 * systems unless forceENG is set, else table 0; textID 0 skips this.
 */
using UnityEngine;
using System.Collections;

public class MultiLang : MonoBehaviour
{
	public int textID=0;

	IEnumerator Start ()
	{
		if(textID==0)
			yield break;
		
		yield return null;
		
		UILabel label=this.gameObject.GetComponent<UILabel>();

		if(Application.systemLanguage==SystemLanguage.Korean && TextContainer.instance.forceENG==false){
			label.text=TextContainer.instance.GetString(1,textID);
		} else
		{
			label.text=TextContainer.instance.GetString(0,textID);
		}

	}

}
