/*
 * Implements an on/off switch on top of a UIScrollBar, where a value of exactly 1 means on. Awake
 * caches the button and sprite from the "Foreground" child, the label from "Label", and the
 * background and scroll bar from this object. OnScrollChange restyles the label, background and
 * knob for the current state, then dispatches IsValueChanged.
 */
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;
using System;

namespace Calnevan.HitTower.UI
{
	public class OnOffButton : UIComponent {
		public EventDispatcher.EventHandler IsValueChanged;
		/// <summary>
		/// The label sits at x = +35 when off and x = -35 when on.
		/// </summary>
		private Vector3 LABEL_OFF_POSITION = new Vector3(35f,0f,0f);
		private Vector3 LABEL_ON_POSITION = new Vector3(-35f,0f,0f);
		private UIButton m_Button;
		private UISprite m_ButtonSprite;
		private UISprite m_Background;
		private UIScrollBar m_ScrollBar;
		private UILabel m_Label;
		// Use this for initialization
		void Awake () {
			m_Button = GetChildGameObject("Foreground").GetComponent<UIButton>();
			m_ButtonSprite = GetChildGameObject("Foreground").GetComponent<UISprite>();
			m_Background = gameObject.GetComponent<UISprite>();
			m_ScrollBar = gameObject.GetComponent<UIScrollBar>();
			m_Label = GetChildGameObject("Label").GetComponent<UILabel>();
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public bool IsOn
		{
			get {
				// Exact comparison: an intermediate value such as 0.6 reads as off.
				return m_ScrollBar.value == 1f;
			}
			set{
				// Writes only the end values 1 or 0.
				m_ScrollBar.value = value ? 1 : 0;
			}
		}
		

		public void OnScrollChange(){
			// Any value other than exactly 1 takes the off styling, which uses a teal label colour
			// instead of white.
			if (m_ScrollBar.value == 1f){
				m_Label.transform.localPosition = LABEL_ON_POSITION;
				m_Label.text = "ON";
				m_Label.color = Color.white;
				m_Background.spriteName = "btn_switch_on";
				m_Button.normalSprite = "btn_switch_on_deco";
				m_ButtonSprite.spriteName = "btn_switch_on_deco";
			}else{
				m_Label.transform.localPosition = LABEL_OFF_POSITION;
				m_Label.text = "OFF";
				m_Label.color = new Color(77f/255f,182f/255f,172f/255f);
				m_Background.spriteName = "btn_switch";
				m_Button.normalSprite = "btn_switch_off_deco";
				m_ButtonSprite.spriteName = "btn_switch_off_deco";
			}
			// Fires on every call, whether or not the state actually changed.
			DispatchEvent(IsValueChanged, EventArgs.Empty);
		}
		
	}
}
