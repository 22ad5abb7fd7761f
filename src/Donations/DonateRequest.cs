/*
 * Payment request that pays into a guild donation under the command donate, sent instantly.
 * Executing it adds the price amount to the donation's local Donated count. The transfer data
 * sends the member id, the donation id and the current Donated value. Both outcomes mark the
 * donation manager's donations as outdated and publish DonationDonatedMessage with the amount.
 * Failure also applies a balance change of the price and flags the message with the returned
 * reason.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Payment.Requests;
using System.Collections.Generic;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class DonateRequest : BasePaymentRequest<DonateRequest>
	{
		private readonly IGuildDonation _donation;
		public DonateRequest(IGuildDonation donation, VOPrice price) : base(price)
		{
			_donation = donation;
			_batchType = BatchType.Instant;
		}

		public override string CommandName
		{
			get { return "donate"; }
		}

		protected override void ExecuteCommand()
		{
			base.ExecuteCommand();
			_donation.Donated += (int) _selectedPrice.Amount;
		}

		protected override void AddTransferData(Dictionary<string, object> data)
		{
			base.AddTransferData(data);
			data.Add("member_id", ServiceLocator.Instance.GetService<IGuildManager>().UserMember.Id);
			data.Add("donation_id", _donation.Id);
			data.Add("donation_donated", _donation.Donated);
		}

		public override void ActionDone(ExecutionBatchResult result)
		{
			base.ActionDone(result);
			ServiceLocator.Instance.GetService<IGuildManager>().GetDonationManager().DonationsOutdated = true;
			_messageBus.Publish(new DonationDonatedMessage(this, _donation.Id, (int) _selectedPrice.Amount));
		}

		public override void ActionFailed(ExecutionBatchResult result)
		{
			var balanceChange = new BalanceChange();
			balanceChange.UpdateBalanceChange(_selectedPrice.Currency, (int)_selectedPrice.Amount);
			ServiceLocator.Instance.GetService<IBalanceProvider>().UpdateBalance(balanceChange);
			ServiceLocator.Instance.GetService<IGuildManager>().GetDonationManager().DonationsOutdated = true;
			_messageBus.Publish(new DonationDonatedMessage(this, _donation.Id, (int) _selectedPrice.Amount, true,
				result.data.Value<string>("reason")));
		}
	}
}
