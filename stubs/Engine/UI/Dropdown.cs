// Stand-in for the Unity engine (UnityEngine.UI.Dropdown): only what the guild module calls.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// The caption shows the selected option: captionText gets its text and captionImage its
	/// image (the image is disabled when the option has none).
	/// </summary>
	public class Dropdown : Selectable
	{
#pragma warning disable CS0649 // Assigned by Prefabs.Build through reflection.
		[SerializeField] private Text _captionText;
		[SerializeField] private Image _captionImage;
#pragma warning restore CS0649
		private List<OptionData> _options = new List<OptionData>();
		private int _value;

		public Text captionText
		{
			get { return _captionText; }
		}

		public Image captionImage
		{
			get { return _captionImage; }
		}

		public List<OptionData> options
		{
			get { return _options; }
			set
			{
				_options = value;
				RefreshShownValue();
			}
		}

		/// <summary>
		/// The selected index, clamped to the options; ignored while there are no options, so
		/// -1 selects the first option.
		/// </summary>
		public int value
		{
			get { return _value; }
			set
			{
				if (_options.Count > 0)
				{
					_value = Mathf.Clamp(value, 0, _options.Count - 1);
					RefreshShownValue();
				}
			}
		}

		private void RefreshShownValue()
		{
			OptionData option = _value < _options.Count ? _options[_value] : null;
			if (_captionText != null)
			{
				_captionText.text = option?.text ?? string.Empty;
			}
			if (_captionImage != null)
			{
				_captionImage.sprite = option?.image;
				_captionImage.enabled = _captionImage.sprite != null;
			}
		}

		public class OptionData
		{
			public OptionData(string text, Sprite image)
			{
				this.text = text;
				this.image = image;
			}

			public string text { get; set; }

			public Sprite image { get; set; }
		}
	}
}
