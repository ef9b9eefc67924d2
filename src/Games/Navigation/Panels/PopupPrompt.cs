/*
 * Shows a two-button prompt and passes the player's choice to a callback supplied by the caller.
 * LaunchPanel fills in the texts, stores the callback and plays the open animation. A button
 * handler records the choice and plays the close animation, and ReturnResult then hides the panel
 * and hands the stored result on.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
namespace Games.Navigation.Panels
{	
    public class PopupPrompt : BasePanel
	{
       	PopupResult result;
        public Action<PopupResult> OnReturnResult;
		public static PopupPrompt instance;
		public Animation m_animComp;
		public Text txtInfo;
		public Text txtYes;
		public Text txtNo;

		void Awake()
		{
            instance = this;
		}

		void OnDestroy()
		{
            instance = null;
		}

		public void LaunchPanel(string msg, string textYes, string textNo, Action<PopupResult> resultFunc)
		{
			txtInfo.text = msg;
			txtYes.text = textYes;
			txtNo.text = textNo;
			OnReturnResult = resultFunc;
			gameObject.SetActive(true);
			m_animComp.Play("PopOpen");
		}

		public void OnResultYesOrOk()
		{
            result = PopupResult.yes;
			AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            ClosePanel();
		}

		public void OnResultNoOrCancel()
		{
            result = PopupResult.No;
			AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            ClosePanel();
		}

		public void ReturnResult() 
		{ 
			// The panel is hidden before the callback runs, so a callback can launch a follow-up
			// prompt that turns this same panel back on.
			gameObject.SetActive(false);
			if(OnReturnResult != null)
                OnReturnResult(result); 
		}
		public override void ClosePanel()
		{
			m_animComp.Play("PopClose");	
		}
    }
}
