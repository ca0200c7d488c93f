/*
 * Maps numeric GAM error codes to English message texts held in a fixed dictionary. Some texts
 * carry %1 and %2 placeholders, which StringUtil.Format can replace.
 */
using System.Collections.Generic;
using GeneXus.Application;

namespace GeneXus.Programs.genexussecuritycommon
{
	/// <summary>The error messages by code; a code outside the domain has no message.</summary>
	public static class gxdomaingamerrormessages
	{
		/// <summary>
		/// The codes are sparse rather than a range; for example, 8 to 23 have no entry.
		/// </summary>
		static readonly Dictionary<long, string> domain = new Dictionary<long, string>
		{
			{ 1, "The access token is empty." },
			{ 2, "The repository was not found." },
			{ 3, "The session has expired." },
			{ 4, "The session is not active." },
			{ 5, "The user was rejected." },
			{ 6, "The user is not active or has been deleted." },
			{ 7, "The user has no GUID." },
			{ 24, "The authentication type is not valid." },
			{ 39, "The application was not found." },
			{ 48, "The HTTP method is not allowed." },
			{ 98, "The user GUID differs from the one of the token." },
			{ 103, "The parent session is no longer alive." },
			{ 111, "The client has been revoked." },
			{ 112, "There is no session for the token." },
			{ 114, "The token is not an SSO REST token." },
			{ 122, "The token is not valid." },
			{ 123, "The server answered for another token." },
			{ 240, "%1 is not enabled." },
			{ 270, "The server answered with status %1: %2" },
		};

		public static string getDescription( IGxContext context, long code )
		{
			// An unknown code such as 0 or 999 gives "" rather than throwing, so callers can't
			// tell it apart from an empty message.
			return domain.TryGetValue(code, out string message) ? message : "";
		}
	}
}
