/*
 * Returns one of three icon name strings for a guild member role: CoLead and Lead get their own,
 * and every other value falls through to the member icon.
 */
namespace GalsaNia.Quatatia.Modules.Guild
{
	public static class GuildMemberRoleExtensions{
		static string ICON_MEMBER = "icon_guildrole_member";
		static string ICON_COLEAD = "icon_guildrole_colead";
		static string ICON_LEAD = "icon_guildrole_lead";

		public static string GetIconName(this GuildMemberRole type){
			switch(type)
			{
				case GuildMemberRole.CoLead: return ICON_COLEAD;
				case GuildMemberRole.Lead: return ICON_LEAD;
			}
			return ICON_MEMBER;
		}
	}
}
