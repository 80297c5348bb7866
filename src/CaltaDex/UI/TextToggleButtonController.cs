/*
 * A toggle whose label is a TextMeshProUGUI on the Toggle's target graphic. It switches the
 * ColorBlock's normal colour between an "on" colour and an "off" colour whenever the value
 * changes. SetupComponent finds the toggle and text, sets the message, and records the current
 * normal colour as the "on" colour. SetColor fills the ColorBlock from HTML colour strings and
 * records the "off" colour. Font, material, spacing and alignment setters act on the text and need
 * SetupComponent to have run.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	public class TextToggleButtonController : ToggleButtonController
	{

		/// <summary>
		/// テキストのコンポーネント
		/// </summary>
		protected TextMeshProUGUI text;

		[SerializeField]
		private Color normalColor_on;

		/// <summary>
		/// ハイライトされているボタンの色
		/// </summary>
		[SerializeField]
		private Color highlightColor_on;

		private Color normalColor_off;

		/// <summary>
		/// Not assigned anywhere in this class.
		/// </summary>
		private Color highlightColor_off;

		public TextMeshProUGUI Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		public void SetFontSet(string font)
		{
			// Loads from a Resources folder under FontAssets/; Resources.Load returns null when
			// nothing matches the name.
			TMP_FontAsset fontAsset = Resources.Load<TMP_FontAsset>("FontAssets/" + font);
			this.text.font = fontAsset;
		}

		public void SetMaterialPreset(string materialpreset)
		{
			var material = Resources.Load<Material>("FontAssets/" + materialpreset);
			this.text.fontMaterial = material;
		}

		public void SetColor(string fontColor = "",
		                	 string fontColorOff = "",
		                	 string fontColorOnCursor = "",
		                	 string fontColorOn = "")
		{
			ColorBlock cb = this.toggle.colors;
			Color normalcolor;
			Color offcolor;
			Color highlightcolor;
			Color pressedcolor;
			// TryParseHtmlString accepts forms such as "#RRGGBB", "#RRGGBBAA" or a named colour
			// like "red". Any string it cannot parse leaves that slot white.
			if(ColorUtility.TryParseHtmlString(fontColor, out normalcolor))
			{
				cb.normalColor = normalcolor;
				// The "off" colour is updated only when fontColor parses; otherwise it keeps its
				// previous value, which starts as the default Color.
				this.normalColor_off = normalcolor;
			}
			else
			{
				cb.normalColor = Color.white;
			}

			if(ColorUtility.TryParseHtmlString(fontColorOff, out offcolor))
			{
				// The "Off" colour string feeds the disabled colour, and fontColorOn below feeds
				// the pressed colour.
				cb.disabledColor = offcolor;
			}
			else
			{
				cb.disabledColor = Color.white;

			}
			if(ColorUtility.TryParseHtmlString(fontColorOnCursor, out highlightcolor))
			{
				cb.highlightedColor = highlightcolor;
			}
			else
			{
				cb.highlightedColor = Color.white;
			}
			if(ColorUtility.TryParseHtmlString(fontColorOn, out pressedcolor))
			{
				cb.pressedColor = pressedcolor;
			}
			else
			{
				cb.pressedColor = Color.white;

			}

			this.toggle.colors = cb;

		}

		public void SetSpacing(float space_char, float space_par)
		{
			this.text.characterSpacing = space_char;
			this.text.paragraphSpacing = space_par;
		}

		public void SetAlignmentSize(string alignment_side, string alignment_length)
		{
			// Both strings are read as hexadecimal flags and OR-ed into one TMP alignment value:
			// "1" and "100" give 0x101. Input that is not hex makes Convert throw.
			int side = Convert.ToInt32(alignment_side, 16);
			int length = Convert.ToInt32(alignment_length, 16);
			int flag = side | length;
			this.text.alignment = (TextAlignmentOptions)flag;
		}
	
		public override void SetupComponent(string message)
		{
			// The toggle is fetched, and the value listener added, only on the first call, so
			// repeated calls do not stack listeners.
			if(this.toggle == null)
			{
				this.toggle = base.GetComponent<Toggle>();
				this.toggle.onValueChanged.AddListener(ValueChangeImageSprite);
			}
			text = this.toggle.targetGraphic.GetComponent<TextMeshProUGUI>();
			text.text = message;
			// The "on" colour is a snapshot of the current normal colour. SetColor calls made
			// after this point change the block but not normalColor_on.
			this.normalColor_on = this.toggle.colors.normalColor;
		}

		protected override void ValueChangeImageSprite(bool value)
		{
			// Turning off restores the recorded "off" colour; turning on restores the snapshot
			// taken in SetupComponent.
			if(value == false)
			{
				ColorBlock block = this.toggle.colors;
				block.normalColor = normalColor_off;
				this.toggle.colors = block;
				return;
			}
			ColorBlock block2 = this.toggle.colors;
			block2.normalColor = normalColor_on;
			this.toggle.colors = block2;
		}
	}
}
