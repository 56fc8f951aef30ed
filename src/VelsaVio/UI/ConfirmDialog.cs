/*
 * Single shared confirmation dialog. Awake records Instance and hides it, assigning ConfirmAction
 * stores the action and opens it, and Confirm runs the stored action before closing it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace VelsaVio.UI
{
	public class ConfirmDialog : MonoBehaviour
	{
		public Text TextObject;
		public Text ConfirmBtnTextObject;
		
		private Action mConfirmAction;

		public static ConfirmDialog Instance { get; private set; }

		public Action ConfirmAction
		{
			set
			{
				mConfirmAction = value;
				gameObject.SetActive(true);
			}
		}

		public string Text
		{
			set
			{
				TextObject.text = value;
			}
		}

		public string ConfirmBtnText
		{
			set
			{
				ConfirmBtnTextObject.text = value;
			}
		}

		void Awake()
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		public void Confirm()
		{
			mConfirmAction();
			gameObject.SetActive(false);
		}
	}
}
