/*
 * Published by GuildMemberManager after another member is removed from the local list; the member
 * role popup closes on it.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class MemberDeletedMessage : MessageBase
    {
        public MemberDeletedMessage(object sender, MongoId memberId) : base(sender)
        {
            MemberId = memberId;
        }

        public MongoId MemberId { get; private set; }
    }
}
