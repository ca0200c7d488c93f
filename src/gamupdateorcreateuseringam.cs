/*
 * Decides whether a user who signed in through an external authentication type may go on. If so,
 * it either refreshes the stored local user from the external profile or adds the passed user to
 * the store, and flags which of the two happened in the events SDT. The repository's
 * required-field flags are copied into aP9 first, so the caller gets them even when the user is
 * refused. After an accepted call, aP10_UserGUID and aP11_User describe the user that was kept.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// Updates the existing local user from the external one (name, email, first and last name, roles), or
	/// adds the user, with a new GUID when it has none. A deleted or inactive user is not OK. The data that the
	/// repository requires is complete when none of it is blank.
	/// </summary>
	public class gamupdateorcreateuseringam : GXProcedure
	{
		public gamupdateorcreateuseringam( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( SdtCacheRepository aP0_CacheRepository ,
							 bool aP1_isExternal ,
							 string aP2_UserName ,
							 bool aP3_UserExist ,
							 bool aP4_UserIsDeleted ,
							 SdtCacheRepository_Authentication aP5_AuthenticationType ,
							 bool aP6_isAutoRegister ,
							 string aP7_AuthenticationTypeName ,
							 SdtGAMExternalAuthenticationOutputSDT aP8_GAMExternalAuthenticationOutput ,
							 ref SdtValidRequiredDataParSDT aP9_ValidRequiredDataPar ,
							 ref string aP10_UserGUID ,
							 ref SdtUserSDT aP11_User ,
							 out bool aP12_isUserOK ,
							 out bool aP13_UserDataReqComplete ,
							 out SdtGAMAuthenticationUserExecuteEventsSDT aP14_GAMAuthenticationUserExecuteEventsSDT ,
							 out GXBaseCollection<SdtErrorSDT> aP15_Errors )
		{
			aP14_GAMAuthenticationUserExecuteEventsSDT = new SdtGAMAuthenticationUserExecuteEventsSDT(context);
			aP15_Errors = new GXBaseCollection<SdtErrorSDT>( context, "ErrorSDT", "genexus.security");
			aP9_ValidRequiredDataPar.gxTpr_Requiredemail = aP0_CacheRepository.gxTpr_Requiredemail;
			aP9_ValidRequiredDataPar.gxTpr_Requiredfirstname = aP0_CacheRepository.gxTpr_Requiredfirstname;
			aP9_ValidRequiredDataPar.gxTpr_Requiredlastname = aP0_CacheRepository.gxTpr_Requiredlastname;
			// The stored user is fetched only when the caller reports that it exists, using the
			// GUID that came in through aP10_UserGUID.
			SdtUserSDT existing = aP3_UserExist ? GAMDataStore.User(aP0_CacheRepository, aP10_UserGUID) : null;
			// A user the caller reports as deleted is refused, and a stored user must also be
			// active and not deleted. Example: aP3 true with a stored user that is inactive gives
			// false; aP3 false and aP4 false gives true.
			aP12_isUserOK = ! aP4_UserIsDeleted && ( ( existing == null ) || ( existing.gxTpr_Isactive && ! existing.gxTpr_Isdeleted ) );
			aP13_UserDataReqComplete = false;
			// On refusal, aP10 and aP11 stay as passed, and completeness stays false.
			if ( ! aP12_isUserOK )
			{
				return;
			}
			if ( existing != null )
			{
				SdtUserSDT external = aP8_GAMExternalAuthenticationOutput.gxTpr_User;
				existing.gxTpr_Name = external.gxTpr_Name;
				existing.gxTpr_Email = external.gxTpr_Email;
				existing.gxTpr_Firstname = external.gxTpr_Firstname;
				existing.gxTpr_Lastname = external.gxTpr_Lastname;
				// The external role collection replaces the stored one; it is not merged.
				existing.gxTpr_Roles = external.gxTpr_Roles;
				aP11_User = existing;
				aP14_GAMAuthenticationUserExecuteEventsSDT.gxTpr_Userupdated = true;
			}
			else
			{
				// A GUID that is empty or only trailing spaces is replaced with a new one.
				if ( String.IsNullOrEmpty(StringUtil.RTrim( aP11_User.gxTpr_Guid)) )
				{
					aP11_User.gxTpr_Guid = Guid.NewGuid().ToString();
				}
				GAMDataStore.AddUser(aP0_CacheRepository, aP11_User);
				aP14_GAMAuthenticationUserExecuteEventsSDT.gxTpr_Userinserted = true;
			}
			aP10_UserGUID = aP11_User.gxTpr_Guid;
			// Complete means no required field is blank. Example: with email required and the
			// email "  ", the result is false; a blank first name only matters when first name is
			// required.
			aP13_UserDataReqComplete = ! ( aP9_ValidRequiredDataPar.gxTpr_Requiredemail && String.IsNullOrEmpty(StringUtil.RTrim( aP11_User.gxTpr_Email)) )
				&& ! ( aP9_ValidRequiredDataPar.gxTpr_Requiredfirstname && String.IsNullOrEmpty(StringUtil.RTrim( aP11_User.gxTpr_Firstname)) )
				&& ! ( aP9_ValidRequiredDataPar.gxTpr_Requiredlastname && String.IsNullOrEmpty(StringUtil.RTrim( aP11_User.gxTpr_Lastname)) );
		}
	}
}
