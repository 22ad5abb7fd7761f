/*
 * Payment request that creates a guild, sent instantly under the command name createGuild with the
 * guild name, language code and currency. Its price is looked up before the base constructor runs.
 * Success stores the returned guild id, member id, name and language code in the guild manager.
 * Failure applies a balance change of the selected price and publishes GuildCreationFailedMessage
 * with the returned reason.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Payment.Requests;
using GalsaNia.Quatatia.WebServices.DataTransfer;


namespace GalsaNia.Quatatia.Modules.Guild
{
	public class CreateGuildRequest : BasePaymentRequest<CreateGuildRequest>
	{
		private string _guildName;
		private string _languageCode;
		private Currency _currency;

		public CreateGuildRequest(string guildName, string languageCode, Currency currency) : base(CalcPrice(currency))
		{
			_guildName = guildName;
			_languageCode = languageCode;
			_batchType = BatchType.Instant;
			_currency = currency;
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so it can use only its parameter;
		/// Currency.Premium, for instance, looks up the buy option create_guild_price_premium.
		/// </summary>
		private static IBasePrice CalcPrice(Currency currency)
		{
			IPrice iPrice = ServiceLocator.Instance.GetService<IPaymentManager>().GetBuyOption("create_guild_price_" + currency.ToString().ToLower());
			return new VOPrice(iPrice.Amount, iPrice.Currency);
		}

		public override string CommandName
		{
			get { return "createGuild"; }
		}

		protected override void AddTransferData(Dictionary<string, object> data)
		{
			base.AddTransferData(data);
			data.Add("guild_name", _guildName);
			data.Add("language_code", _languageCode);
			data.Add("currency", _currency);
		}

		public override void ActionDone(ExecutionBatchResult result)
		{
			base.ActionDone(result);
			ServiceLocator.Instance.GetService<IGuildManager>()
				.SetGuildData(result.data.Value<string>("guild_id"), result.data.Value<string>("member_id"),
					result.data.Value<string>("guild_name"), result.data.Value<string>("language_code"));
		}

		public override void ActionFailed(ExecutionBatchResult result)
		{
			var balanceChange = new BalanceChange();
			balanceChange.UpdateBalanceChange(_selectedPrice.Currency, (int)_selectedPrice.Amount);
			ServiceLocator.Instance.GetService<IBalanceProvider>().UpdateBalance(balanceChange);
			ServiceLocator.Instance.GetService<IMessageBus>()
				.Publish(new GuildCreationFailedMessage(this, result.data.Value<string>("reason")));
		}
	}
}
