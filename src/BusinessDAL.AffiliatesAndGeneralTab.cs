/*
 * Data-access methods on the partial BusinessDAL class, each of which calls one SQL Server stored
 * procedure for invoices, affiliates, profile settings, cities and industries, orders, or
 * general-tab invitations. Every method takes a connection from ConnectionManager.Instance and
 * builds a StoredProcedure command with named parameters. It then either fills a new DataTable,
 * reads a single scalar, or runs a non-query. Methods returning int read the scalar, or the first
 * column of the first result row, as an id, count or flag. Any exception is caught and replaced by
 * a new Exception carrying only the message, and a finally block hands the connection back to
 * ConnectionManager.
 */
namespace SOLLANOR
{
	using System;
	using System.Data;
	using System.Web;
	using System.Data.SqlClient;
	public partial class BusinessDAL:DataAccess
	{
		/// <summary>
		/// Module to get Invoice Details by Order ID.
		/// </summary>
		/// <returns>DataTable</returns>
		public static DataTable GetDetailInvoicebyOrderID(int orderid)
		{
			// The table is created before the try so it is in scope for the return. If the
			// procedure sends back no rows, the caller gets a DataTable with zero rows rather than
			// null.
			DataTable dt=new DataTable();
			// The connection is taken outside the try. If getting it throws, there is nothing for
			// the finally block to release, and that exception reaches the caller without being
			// rewrapped.
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_GetInvoiceDetailsByID", stemp);
				// With CommandType.StoredProcedure the command text is a procedure name and
				// parameters bind by name. The order of the AddWithValue calls therefore does not
				// have to match the procedure's declaration, but each quoted name must.
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@OrderID", orderid);
				SqlDataAdapter adapter=new SqlDataAdapter(command);
				// SqlDataAdapter.Fill opens the connection itself if it is closed and closes it
				// again afterwards, so this method works whether or not the connection arrives
				// open.
				adapter.Fill(dt);
				return dt ;
			}
			catch(Exception ex) 
			{ 
				// The new Exception keeps only the message text. The original type, such as
				// SqlException, and its stack trace are not passed on, so callers can only catch
				// the general Exception type.
				throw new Exception(ex.Message); 
			}
			finally 
			{
				// This runs on both success and failure, so the connection taken at the start of
				// the method is handed back to ConnectionManager exactly once.
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}		
		}
		/// <summary>
		/// Module to get Invoice Details by Subscription Type ID.
		/// </summary>
		/// <returns>DataTable</returns>
		public static DataTable GetInvoiceDetailsBySubTypeID(int subscriptionTypeID)
		{
			DataTable dt=new DataTable();
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				// Same fill-and-return pattern as GetDetailInvoicebyOrderID, but it uses a
				// different procedure keyed by subscription type instead of order id.
				SqlCommand command = new SqlCommand("usp_GetInvoiceDetailsByID_New", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@SubscriptionTypeID",subscriptionTypeID);
				SqlDataAdapter adapter=new SqlDataAdapter(command);
				adapter.Fill(dt);
				return dt ;
			}
			catch(Exception ex) 
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}		
		}
		
		/// <summary>
		/// Module to set Affiliate details in SU PD Hub
		/// </summary>
		/// <returns>ProfileID</returns>
		public static int InsertAffilicateDetails(int userID, int affilicateID,int profileID, string affguid)
		{
			// This is the value returned when the procedure yields no rows.
			int result=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			DataTable dt=new DataTable(  );
			try
			{
				SqlCommand command = new SqlCommand("usp_AddProfile_Affiliates", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@UserID", userID);
				command.Parameters.AddWithValue("@ProfileID", profileID);
				command.Parameters.AddWithValue("@AffiliateID", affilicateID);
				// The GUID text is sent under @UniqueID. If affguid is null, AddWithValue leaves
				// the parameter's Value null, which SqlClient treats as not supplied, so the call
				// fails unless the procedure declares a default.
				command.Parameters.AddWithValue("@UniqueID",affguid);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				// The row-count check makes an empty result return 0. Otherwise the first column
				// of the first row is converted: for example, a cell holding 57, whether stored as
				// int, decimal or the text "57", returns 57.
				if(dt!=null && dt.Rows.Count>0)
				{
					result=Convert.ToInt32(dt.Rows[0][0]);           
				}
				return result;
				

			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}


		/// <summary>
		/// Module to Updat the Affilicate Acceptance Flag
		/// </summary>
		/// <param name="affguid"></param>
		/// <param name="profileID"></param>
		/// <returns></returns>
		public static int UpdateAffiliateAcceptFlag(string affguid ,int profileID)
		{
			// The name "business" only labels the DataTable and does not affect which columns or
			// rows Fill loads.
			DataTable dt=new DataTable("business");
			int id=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("Usp_UpdateAffInvStatus", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// Trim removes leading and trailing whitespace before the value is sent. A null
				// affguid throws NullReferenceException here, inside the try, so the caller sees
				// it rewrapped as a plain Exception.
				command.Parameters.AddWithValue("@UniqueID", affguid.Trim());    
				command.Parameters.AddWithValue("@Receiveprofileid", profileID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if (dt!=null)
				{
					// The procedure's first result cell becomes the returned id.
					id=Convert.ToInt32(dt.Rows[0][0]);
				}
		 
				return id;
				
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// Module to get the receiving Profile ID of an Invitation
		/// </summary>
		/// <param name="invitationID"></param>
		/// <returns></returns>
		public static int GetReceiveProfileIDByInvitationID(int invitationID)
		{
			
			// Nothing in this method opens the connection. Unlike Fill, ExecuteScalar needs an
			// already open connection, so this method depends on the state the connection is in
			// when ConnectionManager hands it out.
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("Usp_GetReceiveprofileidByInvitationID", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@Invitation_ID", invitationID);
				// The unboxing cast only succeeds if the first cell is a SQL int. ExecuteScalar
				// returns null when there are no rows and DBNull for a NULL cell, and either one
				// makes the cast throw, which the catch rewraps.
				int id= (int)command.ExecuteScalar();
				
				return id;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		
		/// <summary>
		/// Module to get Affilicate details SU PD Hub
		/// </summary>
		/// <returns>List of </returns>
		public static DataTable GetAffiliateDetails(int profileID)
		{
			
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			
			DataTable dt=new DataTable( );
			try
			{
				SqlCommand command = new SqlCommand("usp_GetProfileAffiliates", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// The rows come back exactly as usp_GetProfileAffiliates returns them for this
				// profile. Callers read columns by that procedure's result shape.
				command.Parameters.AddWithValue("@ProfileID", profileID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
                return dt;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// Sends all 22 arguments to usp_AddAffiliateUserBusinessProfile1 and returns the first
		/// cell of its first result row as an id.
		/// </summary>
		public static int InsertAfflicateInvitationRecord(string buzname ,string websitename 
			, string email , string description,string address1 , string address2,string city 
			,string state ,string country , string categories , bool isActive ,
			string zipcode ,string phone1 ,string searchindustries ,string searchcities ,string searchstates,
			string status , int membership , int userid,int profileid, int affProfileID, string leadCode)
		{
			// As elsewhere, the table name is only a label.
			DataTable dt=new DataTable("business");
			int id=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
                SqlCommand command = new SqlCommand("usp_AddAffiliateUserBusinessProfile1", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@Profilename",buzname);
				command.Parameters.AddWithValue("@Websitename",websitename);
				command.Parameters.AddWithValue("@Email",email);
                command.Parameters.AddWithValue("@description", description);
				command.Parameters.AddWithValue("@address1",address1);
				command.Parameters.AddWithValue("@address2",address2);
				command.Parameters.AddWithValue("@City",city);
				command.Parameters.AddWithValue("@State",state);
				command.Parameters.AddWithValue("@Country",country);
				command.Parameters.AddWithValue("@Categories",categories);
				// searchindustries is bound to @Catlistvals, not to a name based on industries.
				// Renaming the C# argument is harmless, but the quoted name must match the
				// procedure.
				command.Parameters.AddWithValue("@Catlistvals",searchindustries);
				command.Parameters.AddWithValue("@ZipCode",zipcode);
				command.Parameters.AddWithValue("@phone1",phone1);
				// The two search lists go under @Searchcities and @SearchStates. Any separator
				// format inside these strings is interpreted by the procedure, not here.
				command.Parameters.AddWithValue("@Searchcities",searchcities);
				command.Parameters.AddWithValue("@SearchStates",searchstates);
				command.Parameters.AddWithValue("@status",status);
				// membership is an int and is sent as a SQL int.
				command.Parameters.AddWithValue("@membership",membership);
				command.Parameters.AddWithValue("@UserID",userid);
				command.Parameters.AddWithValue("@ProfileID",profileid);
				// isActive is inferred as a SQL bit: true is sent as 1 and false as 0.
				command.Parameters.AddWithValue("@IsActive",isActive);
				// The affiliate's own profile id travels separately from @ProfileID, so the
				// procedure receives both the inviting profile and the affiliate profile.
				command.Parameters.AddWithValue("@AffiliateProfileId",affProfileID);
				command.Parameters.AddWithValue("@leadcode",leadCode);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if (dt!=null)
				{
					// The first cell of the first result row is converted to the returned id.
					id=Convert.ToInt32(dt.Rows[0][0]);
				}
		 
				return id;
				}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		// To Get the Default ProfileSettigns
		public static DataTable GetProfileSettingsByprofileID(int profileid)
		{
			DataTable dt=new DataTable();
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				// Returns the settings rows for one profile as a DataTable.
				SqlCommand command = new SqlCommand("usp_GetProfileSettingsByprofileID", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@profileid", profileid);
				SqlDataAdapter adapter=new SqlDataAdapter(command);
				adapter.Fill(dt);
				return dt ;
			}
			catch(Exception ex) 
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}		
		}
		// To Add the Default ProfileSettigns
		public static int InsertProfileSetting(
			int profileid, bool addressflag , bool cityflag  
			, bool stateflag , bool zipflag , bool contactflag , bool faxflag ,
			bool reviewflag ,bool joimailinglistflag ,bool generaltabflag ,string tabname ,
			int settingsid , bool addlDesc, bool businessdays, bool bgmPlayerEnabled, bool bgMusicPalyOnOff, bool eventCal, int id)
		{
			int result=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			DataTable dt=new DataTable(  );
			try
			{
				SqlCommand command = new SqlCommand("usp_InsertProfileSettings", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@profileid", profileid);
				command.Parameters.AddWithValue("@addressflag", addressflag);
				command.Parameters.AddWithValue("@cityflag", cityflag);
				command.Parameters.AddWithValue("@stateflag", stateflag); 
				command.Parameters.AddWithValue("@zipflag", zipflag);
				command.Parameters.AddWithValue("@contactflag", contactflag);
				command.Parameters.AddWithValue("@faxflag", faxflag);
				command.Parameters.AddWithValue("@reviewflag", reviewflag);
				// The argument joimailinglistflag is bound to @joinmailinglistflag. Only the
				// quoted name matters for binding.
				command.Parameters.AddWithValue("@joinmailinglistflag", joimailinglistflag);
				command.Parameters.AddWithValue("@generaltabflag", generaltabflag);
				command.Parameters.AddWithValue("@tabname", tabname);
				command.Parameters.AddWithValue("@SettingsID", settingsid);
				command.Parameters.AddWithValue("@AddlDesc", addlDesc);
				command.Parameters.AddWithValue("@Businessdays", businessdays);
				command.Parameters.AddWithValue("@BGMPlayerEnabled", bgmPlayerEnabled);
				command.Parameters.AddWithValue("@BGMusicPalyOnOff", bgMusicPalyOnOff);
				command.Parameters.AddWithValue("@EventCal", eventCal);
				// Both @SettingsID and @ID are sent. How the procedure uses them is not determined
				// here.
				command.Parameters.AddWithValue("@ID", id);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				// An empty result returns 0. Otherwise the first cell of the first row is
				// converted to an int.
				if(dt!=null && dt.Rows.Count>0)
				{
					result=Convert.ToInt32(dt.Rows[0][0]);           
				}
				return result;

			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		// To Get the Details of the profile based on emailID
		public static DataTable  GetAuthenticateUserProfileID(string emailID)
		{
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			DataTable dt=new DataTable( );
			try
			{
				SqlCommand command = new SqlCommand("usp_GetUserProfileIDtoAuthenticate", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// The email travels as a parameter value rather than being spliced into SQL text,
				// so quote characters in it do not change the command.
				command.Parameters.AddWithValue("@EmailID", emailID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				return dt;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// Module to get the Affilicate count of a profile
		/// </summary>
		/// <returns>Count of affiliates</returns>
		public static int GetAffiliateCountprofile(int profileID)
		{
			
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			
			DataTable dt=new DataTable( );
			try
			{
				SqlCommand command = new SqlCommand("usp_GetProfileAffiliatesCount", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// Reads the count from the first cell of the first row that the procedure returns.
				command.Parameters.AddWithValue("@profileid", profileID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if(dt!=null)
				{
					// For example, a procedure that returns a single row holding 3 makes this
					// method return 3.
					int cnt =Convert.ToInt32(dt.Rows[0][0]);
					return cnt;
				
				}
				return 0;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// to get the profilecategory particular industry
		/// </summary>
		/// <param name="industryName"></param>
		/// <returns></returns>
		public static string GetProfileCategory(string industryName)
		{
			
			// As with the other ExecuteScalar callers, this relies on the connection from
			// ConnectionManager already being open.
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			
			try
			{
				SqlCommand command = new SqlCommand("usp_GetProfileIndustryCategory", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@industry_name", industryName);
				// The reference cast lets a null pass through, so when there are no rows the
				// caller receives null. A DBNull or non-string first cell makes the cast throw
				// InvalidCastException, which the catch rewraps.
				string result =(string)command.ExecuteScalar();
				return result;
				
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

        /// <summary>
		///     This updates industry
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="userID"></param>
		///<param name="industries"></param>
		///<param name="industryNames"></param>
		/// <returns></returns>
		public static void UpdateCitiesAndIndustries(int profileID, int userID, string industries, string industryNames )
		{
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_ManageBusinessCitiesAndIndustries2", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID", profileID);
				command.Parameters.AddWithValue("@userID",userID);

				command.Parameters.AddWithValue("@IndustryIDS",industries);
				command.Parameters.AddWithValue("@IndustryNames",industryNames);
				// ExecuteNonQuery returns an affected-row count, which is discarded here. Like
				// ExecuteScalar, it needs an open connection.
				command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		///     This updates cities
		/// </summary>
		/// <param name="profileID"></param>
		/// <param name="userID"></param>
		/// <param name="cities"></param>
		/// <param name="searchstates"></param>
		/// <param name="searchcityState"></param>
		/// <param name="zipcodes"></param>
		/// <returns></returns>
		public static void UpdateCitiesAndIndustries(int profileID , int userID, 
										 string cities ,string searchstates, string searchcityState, string zipcodes		)
		{
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_ManageBusinessCitiesAndIndustries1", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID", profileID);
				command.Parameters.AddWithValue("@userID",userID);
				command.Parameters.AddWithValue("@Searchcities",cities);
				command.Parameters.AddWithValue("@Searchstates",searchstates);
				// searchcityState is bound to @Searchcity_state. The underscore is part of the
				// procedure's parameter name.
				command.Parameters.AddWithValue("@Searchcity_state",searchcityState);	
				command.Parameters.AddWithValue("@Searchzipcodes",zipcodes);

	
				// No result is read. The method returns once the procedure finishes, and any SQL
				// error is rewrapped by the catch.
				command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		
		//to save upgrade/New data in database
		public static int AddBusinessProfileOrder1(int profileID, int userID, int subscribeID,decimal price,decimal ecitiescost,decimal einduscost,
			string discCode , decimal discamt, decimal totalamt, decimal taxamt ,decimal billableamt , int period, string startdate, 
			string enddate, string address1, string address2, string city, string state, string zipcode, string country, 
			string ptype, string ccnumber, string ccname, string ccmonth, string ccyear,bool flag)
		{
			DataTable dt=new DataTable("business");
			int id=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				 SqlCommand command = new SqlCommand("usp_AddBusinessProfileOrder1", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID",profileID);
				command.Parameters.AddWithValue("@UserID",userID);
				// subscribeID goes to @SubcribeID. The quoted spelling must match the procedure's
				// parameter.
				command.Parameters.AddWithValue("@SubcribeID",subscribeID);
				command.Parameters.AddWithValue("@Price",price);
				command.Parameters.AddWithValue("@Ecitycost",ecitiescost);
				command.Parameters.AddWithValue("@EInduscost",einduscost);
				command.Parameters.AddWithValue("@DiscCode",discCode);
				command.Parameters.AddWithValue("@DiscAmount",discamt);
				command.Parameters.AddWithValue("@totalamount",totalamt);
				command.Parameters.AddWithValue("@Tax",taxamt);
				// flag is last in the method signature but is added here between @Tax and
				// @billAmount. Because stored-procedure parameters bind by name, this position
				// makes no difference.
				command.Parameters.AddWithValue("@Active_flag",flag);
				command.Parameters.AddWithValue("@billAmount",billableamt);
				command.Parameters.AddWithValue("@period",period);
				// Convert.ToDateTime parses with the current thread culture, so the same text can
				// mean different dates under different cultures. Text that cannot be parsed throws
				// FormatException before the procedure runs, and the catch rewraps it.
				command.Parameters.AddWithValue("@startdate",Convert.ToDateTime(startdate));
				command.Parameters.AddWithValue("@enddate",Convert.ToDateTime(enddate));
				command.Parameters.AddWithValue("@address1",address1);
				command.Parameters.AddWithValue("@address2",address2);
				command.Parameters.AddWithValue("@City",city);
				command.Parameters.AddWithValue("@statename",state);
				command.Parameters.AddWithValue("@ZipCode",zipcode);
				command.Parameters.AddWithValue("@Country",country);
				// The payment type and the card fields that follow are passed through as strings
				// unchanged.
				command.Parameters.AddWithValue("@ptype",ptype);
				command.Parameters.AddWithValue("@ccnumber",ccnumber);
				command.Parameters.AddWithValue("@ccname",ccname);
				command.Parameters.AddWithValue("@ccmonth",ccmonth);
				command.Parameters.AddWithValue("@ccyear",ccyear);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if (dt!=null)
				{
					// The first result cell becomes the returned id.
					id=Convert.ToInt32(dt.Rows[0][0]);
				}
		 
				return id;
				}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		public static DataTable GetProfileDetailsByProfileID1(int profileID)
		{
			// The table name "validate" is only a label. The rows are whatever
			// usp_GetProfileSubscriptionDetails returns for the profile.
			DataTable dt=new DataTable("validate");
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_GetProfileSubscriptionDetails", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID", profileID);
				SqlDataAdapter adapter=new SqlDataAdapter(command);
				adapter.Fill(dt);
				return dt ;
			}
			catch(Exception ex) 
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}		
		}

		public static int VerifyAffiliateDetailsByProfileID(int profileID , int affiliateID)
		{
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			DataTable dt=new DataTable( );
			int id=0;
			try
			{
				SqlCommand command = new SqlCommand("Usp_VerifyAffiliateProfile", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID", profileID);
				command.Parameters.AddWithValue("@AffiliateID", affiliateID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if (dt!=null)
				{
					// Zero result rows give 0. Otherwise the first cell is returned: for example,
					// a first cell holding 1 returns 1.
					if(dt.Rows.Count>0)
					{
						id=Convert.ToInt32(dt.Rows[0][0]);
						return id ;
					}
					return 0 ;
					
				}
				return 0 ;
				
				
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		public static void ActivateUserDetails(int userid,bool flag)
		{
			// Fill is used only to run usp_UpdateUserFlag. The method returns void, so any rows
			// the procedure sends back are discarded.
			DataTable dt=new DataTable("business");
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_UpdateUserFlag", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@userID",userid);
				// flag is sent as a bit under @active_flag, so passing false sends 0.
				command.Parameters.AddWithValue("@active_flag",flag);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
			}
				catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		public static DataTable GetProfileIDByUserID1(int userID)
		{
			DataTable dt=new DataTable("business");
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				// Despite the method name, this returns the full DataTable of rows the procedure
				// yields for the user, not a single id.
				SqlCommand command = new SqlCommand("usp_GetProfileIDByUserID", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@UserID",userID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				return dt;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		
		
		/// <summary>
		/// To Get the Invitation the ProfileID
		/// </summary>
		/// <returns>List of </returns>
		public static DataTable GetGeneraltabInvitationsbyID(int profileID)
		{
			DataTable dt=new DataTable("stats");
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_GetGeneraltabInvitationsByProfileID", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// Loads every row usp_GetGeneraltabInvitationsByProfileID returns for the profile
				// into a table labelled "stats".
				command.Parameters.AddWithValue("@ProfileID",profileID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				return dt;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		/// <summary>
		/// To Add the Invitation to the Profile user
		/// </summary>
		/// <returns>unigue id</returns>
		public static int AddGeneraltabInvitation(int profileID, string sendto, string buzname , string subject , string message, int memberID, int userID, string guID)
		{
			DataTable dt=new DataTable("stats");
			int id=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_AddGeneraltabInvitation", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@ProfileID",profileID);
				command.Parameters.AddWithValue("@Sendto",sendto);
				command.Parameters.AddWithValue("@subject",subject);
				command.Parameters.AddWithValue("@message",message);
				// @buzname is added after @subject and @message although it comes before them in
				// the signature. Name binding makes this order irrelevant.
				command.Parameters.AddWithValue("@buzname",buzname);
				command.Parameters.AddWithValue("@memberID",memberID);
				command.Parameters.AddWithValue("@userID",userID);
				// The caller-supplied GUID text is sent under @UniqueID together with the sender,
				// member and user ids.
				command.Parameters.AddWithValue("@UniqueID",guID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				if (dt!=null)
				{
					// The first result cell becomes the returned id.
					id=Convert.ToInt32(dt.Rows[0][0]);
				}
		 
				return id;
				
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		
		/// <summary>
		/// To Delete the Invitation  by unique id in URLlink Invitation table
		/// </summary>
		/// <returns>unigue id</returns>
		public static int DeleteGeneraltabInvitation(int inviteID)
		{
			DataTable dt=new DataTable("stats");
			int id=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			try
			{
				SqlCommand command = new SqlCommand("usp_DeleteGeneraltabInvitationByID", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@InviteID",inviteID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				// Fill runs the delete procedure and loads any result it returns, and the first
				// cell of that result becomes the return value.
				adp.Fill(dt);
				if (dt!=null)
				{
					id=Convert.ToInt32(dt.Rows[0][0]);
				}
		 
				return id;
				
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// To Add the GeneralTabs in the Profile user
		/// </summary>
		/// <returns>unigue id</returns>
		public static int InsertGeneraltabDetails(int userID, int generaltabID, int profileID, string uniqueID)
		{
			int result=0;
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			DataTable dt=new DataTable(  );
			try
			{
				SqlCommand command = new SqlCommand("usp_AddProfile_Generaltab", stemp);
				command.CommandType = CommandType.StoredProcedure;
				command.Parameters.AddWithValue("@UserID", userID);
				command.Parameters.AddWithValue("@ProfileID", profileID);
				command.Parameters.AddWithValue("@GeneraltabID", generaltabID);
				// uniqueID is bound to @Gtabunique, not @UniqueID as in the affiliate and
				// invitation methods.
				command.Parameters.AddWithValue("@Gtabunique",uniqueID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
				// When the result has no rows, the method returns 0. Otherwise the first column of
				// the first row is converted to an int.
				if(command!=null && dt.Rows.Count>0)
				{
					result=Convert.ToInt32(dt.Rows[0][0]);           
				}
				return result;

			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
		public static DataTable GetGeneraltabDetails(int profileID)
		{
			
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			
			DataTable dt=new DataTable( );
			try
			{
				SqlCommand command = new SqlCommand("usp_GetProfileGeneraltab", stemp);
				command.CommandType = CommandType.StoredProcedure;
				// Returns the general-tab rows for this profile as they come from
				// usp_GetProfileGeneraltab.
				command.Parameters.AddWithValue("@ProfileID", profileID);
				SqlDataAdapter adp=new SqlDataAdapter(command);
				adp.Fill(dt);
                return dt;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}

		/// <summary>
		/// get by invitationid
		/// </summary>
		/// <param name="invitationID"></param>
		/// <returns></returns>
		public static int GetProfileIDByInvitationID(int invitationID)
		{
			
			SqlConnection stemp=ConnectionManager.Instance.GetSQLConnection() ;
			
            // id is declared before the try but is only assigned and returned inside it. Failures
            // leave through the catch, so they never reach a return of an unassigned value.
            int id;

			try
			{
				SqlCommand command = new SqlCommand("Usp_GetProfileIDByInvitationID", stemp);
				command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Invitation_ID", invitationID);
                // This mirrors GetReceiveProfileIDByInvitationID with a different procedure. The
                // unboxing cast needs a SQL int in the first cell, and a null or DBNull result
                // makes it throw, which the catch rewraps.
                id = (int)command.ExecuteScalar();

                return id;
			}
			catch(Exception ex)
			{ 
				throw new Exception(ex.Message); 
			}
			finally 
			{
				ConnectionManager.Instance.ReleaseSQLConnection(stemp) ;				
			}
		}
	}
}
