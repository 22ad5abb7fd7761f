/*
 * Displays one row of the donation history list. UpdateComponent fills the time, user and message
 * texts and shows the row, while Reset hides the row so the paged list can reuse it.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Log;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{

	public class GuildHistoryLogEntry : MonoBehaviour
	{

		public Text Time;
		public Text Username;
		public Text Message;

		internal void UpdateComponent(IEntry entry)
		{
			// A null time shows as empty text.
			Time.text = entry.Time == null ? string.Empty : DateUtils.DateString(entry.Time.DateTime);
			Username.text = entry.Username;
			Message.text = entry.Message;
			gameObject.SetActive(true);
		}

		internal void Reset()
		{
			gameObject.SetActive(false);
		}
	}
}
