// Stand-in for the Unity engine (UnityEngine.UI.Toggle): only what the guild module calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Toggle groups are not modelled: switching one toggle on leaves the others as they are.
	/// </summary>
	public class Toggle : Selectable
	{
		private bool _isOn;

		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		/// <summary>
		/// A change invokes onValueChanged with the new state.
		/// </summary>
		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn != value)
				{
					_isOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
