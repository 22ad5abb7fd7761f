// Stand-in for the Unity engine (UnityEngine.UI.InputField): only what the guild module calls.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		private string _text = string.Empty;

		/// <summary>
		/// Zero means no limit.
		/// </summary>
		public int characterLimit { get; set; }

		/// <summary>
		/// Text set here, as typed text would be, is cut to characterLimit.
		/// </summary>
		public string text
		{
			get { return _text; }
			set
			{
				_text = value ?? string.Empty;
				if (characterLimit > 0 && _text.Length > characterLimit)
				{
					_text = _text.Substring(0, characterLimit);
				}
			}
		}
	}
}
