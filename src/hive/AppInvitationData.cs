/*
 * Turns a JSON object describing app invitations into typed data and back. The AppInvitationData
 * constructor reads the link strings, decodes the hex qrcode into bytes and builds one list of
 * AppInvitationCampaign and one of AppInvitationCampaignStage, one item per element of the
 * matching JSON array. toJson walks the same fields in reverse: it re-encodes the bytes as
 * lowercase hex and asks each campaign for its own JSON. AppInvitationCampaignStage adds two goal
 * counters, which it reads after the base constructor has read the shared fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace hive {
	public class AppInvitationData {

		public byte[] qrcode;
		public string inviteCommonLink;
		public string inviteHivemsgLink;
		public string inviteFacebookLink;

		public List<AppInvitationCampaign> eachCampaignList;
		public List<AppInvitationCampaignStage> stageCampaignList;

		/// <summary>
		/// A null or empty object returns at once, so every field keeps its default, and both lists
		/// stay null rather than empty.
		/// </summary>
		public AppInvitationData(JSONObject jsonParam) {
			if ( jsonParam == null || jsonParam.Count <= 0 )
			{
				return;
			}

			string _qrcode = null;
			// The hex text is decoded only when the read leaves a non-null string, so qrcode
			// otherwise stays null.
			jsonParam.GetField ( ref _qrcode , "qrcode" , null );
			if ( _qrcode != null ) {
				qrcode = this.hexToByteArray ( _qrcode );
			}

			jsonParam.GetField ( ref inviteCommonLink , "inviteCommonLink" , null );
			jsonParam.GetField ( ref inviteHivemsgLink , "inviteHivemsgLink" , null );
			jsonParam.GetField ( ref inviteFacebookLink , "inviteFacebookLink" , null );

			// A missing or empty array still gives an empty list here, because both helpers return
			// a fresh list in that case.
			eachCampaignList		= this.createCampaignList ( jsonParam.GetField ( "eachCampaignList" ) );
			stageCampaignList	= this.createCampaignStageList ( jsonParam.GetField ( "stageCampaignList" ) );
		}

		/// <summary>
		/// Builds one campaign per element of the array's list, in array order; a null or empty
		/// array yields an empty list, never null.
		/// </summary>
		private List<AppInvitationCampaign> createCampaignList ( JSONObject jsonArray ) {
			List<AppInvitationCampaign> campaignList = new List<AppInvitationCampaign> ();

			if ( jsonArray == null || jsonArray.Count <= 0 ) {
				return campaignList;
			}

			List<JSONObject> list = jsonArray.list;
			foreach ( JSONObject json in list ) {
				AppInvitationCampaign campaign = new AppInvitationCampaign ( json );
				campaignList.Add ( campaign );
			}

			return campaignList;
		}

		/// <summary>
		/// Follows the same pattern as createCampaignList but builds stage objects, so each element
		/// also has its goalCount and goalTotal read.
		/// </summary>
		private List<AppInvitationCampaignStage> createCampaignStageList ( JSONObject jsonArray ) {
			List<AppInvitationCampaignStage> cmampaignStageList = new List<AppInvitationCampaignStage> ();

			if ( jsonArray == null || jsonArray.Count <= 0 ) {
				return cmampaignStageList;
			}

			List<JSONObject> list = jsonArray.list;
			foreach ( JSONObject json in list ) {
				AppInvitationCampaignStage cmampaignStage = new AppInvitationCampaignStage ( json );
				cmampaignStageList.Add ( cmampaignStage );
			}

			return cmampaignStageList;
		}

		/// <summary>
		/// Reads two hex digits per byte, so the input needs an even length; "0aff" has length 4
		/// and gives a 2-byte array where "0a" becomes 10 and "ff" becomes 255.
		/// </summary>
		private byte[] hexToByteArray(string hex) {
			int length = hex.Length;
			byte[] data = new byte [length / 2];
			for ( int i = 0 ; i < length ; i += 2 ) {
				data [ i / 2 ] = Convert.ToByte( hex.Substring( i , 2 ) , 16 );
			}
			return data;
		}

		/// <summary>
		/// This is the inverse of hexToByteArray: each byte becomes exactly two lowercase digits,
		/// so {10, 255} gives "0aff"; a null array gives an empty string.
		/// </summary>
		private string byteArrayToHex(byte[] data) {
			if ( data == null ) {
				return string.Empty;
			}
			StringBuilder sc = new StringBuilder( data.Length * 2 );
			foreach (byte b in data) {
				sc.AppendFormat ( "{0:x2}" , b );
			}
			return sc.ToString();
		}

		public JSONObject toJson () {
			JSONObject resJson = new JSONObject ();
			resJson.AddField ( "inviteCommonLink" , this.inviteCommonLink );
			resJson.AddField ( "inviteHivemsgLink" , this.inviteHivemsgLink );
			resJson.AddField ( "inviteFacebookLink" , this.inviteFacebookLink );
			resJson.AddField ( "qrcode" , this.byteArrayToHex (this.qrcode) );

			// Each campaign's JSON is appended to a fresh JSONObject used as an array, which keeps
			// the list order.
			JSONObject campaignList = new JSONObject ();
			foreach ( AppInvitationCampaign campaign in this.eachCampaignList ) {
				campaignList.Add ( campaign.toJson () );
			}
			resJson.AddField ( "eachCampaignList" , campaignList );

			JSONObject cmampaignStageList = new JSONObject ();
			// The loop variable is typed as the stage class, so the hiding toJson of
			// AppInvitationCampaignStage is called and the goal fields are included.
			foreach ( AppInvitationCampaignStage cmampaignStage in this.stageCampaignList ) {
				cmampaignStageList.Add ( cmampaignStage.toJson () );
			}
			resJson.AddField ( "stageCampaignList" , cmampaignStageList );

			return resJson;
		}

		public string toString () {
			StringBuilder str = new StringBuilder ();
			str.Append ( "AppInvitationData " ).Append ( this.toJson ().ToString () ).Append ( "\n" );
			return str.ToString ();
		}
	}

    public class AppInvitationCampaign {

		public string title;
		public string description;
		public string imageUrl;

		public JSONObject item;

		/// <summary>
		/// <para>count : 달성 횟수</para>
		/// </summary>
		public int count;
		/// <summary>
		/// <para>limit : 달성 최대 횟수</para>
		/// </summary>
		public int limit;

		/// <summary>
		/// Reads the shared campaign fields; item is kept as the raw JSONObject and is not parsed
		/// further.
		/// </summary>
		public AppInvitationCampaign(JSONObject jsonParam) {
			if ( jsonParam == null || jsonParam.Count <= 0 )
			{
				return;
			}

			jsonParam.GetField ( ref title , "title" , null );
			jsonParam.GetField ( ref description , "description" , null );
			jsonParam.GetField ( ref imageUrl , "imageUrl" , null );

			item = jsonParam.GetField ( "item" );

			jsonParam.GetField ( ref count , "count" , null );
			jsonParam.GetField ( ref limit , "limit" , null );
		}

		public JSONObject toJson () {
			JSONObject resJson = new JSONObject ();
			resJson.AddField ( "title" , this.title );
			resJson.AddField ( "description" , this.description );
			resJson.AddField ( "imageUrl" , this.imageUrl );
			resJson.AddField ( "item" , this.item );

			resJson.AddField ( "count" , this.count );
			resJson.AddField ( "limit" , this.limit );

			return resJson;
		}

		public string toString () {
			StringBuilder str = new StringBuilder ();
			str.Append ( "AppInvitationCampaign " ).Append ( this.toJson ().ToString () ).Append ( "\n" );
			return str.ToString ();
		}
	}

	public class AppInvitationCampaignStage : AppInvitationCampaign 
	{
		/// <summary>
		/// <para>goalCount : 달성시 마다 가산되는 수치</para>
		/// </summary>
		public int goalCount;
		/// <summary>
		/// <para>goalTotal : 달성시마다 누적되는 수치의 합계</para>
		/// </summary>
		public int goalTotal;

		/// <summary>
		/// The base constructor runs first and reads the shared fields; this body repeats the empty
		/// check before it reads the two goal fields.
		/// </summary>
		public AppInvitationCampaignStage(JSONObject jsonParam) : base(jsonParam) {
			if ( jsonParam == null || jsonParam.Count <= 0 )
			{
				return;
			}

			jsonParam.GetField ( ref goalCount , "goalCount" , null );
			jsonParam.GetField ( ref goalTotal , "goalTotal" , null );
		}

		/// <summary>
		/// Declared with new, so it hides the base method rather than overriding it: a call through
		/// an AppInvitationCampaign reference gets JSON without goalCount and goalTotal.
		/// </summary>
		new public JSONObject toJson () {
			JSONObject resJson = base.toJson ();

			resJson.AddField ( "goalCount" , this.goalCount );
			resJson.AddField ( "goalTotal" , this.goalTotal );

			return resJson;
		}

		/// <summary>
		/// this.toJson binds to the stage version here, so the printed JSON includes the goal
		/// fields.
		/// </summary>
		new public string toString () {
			StringBuilder str = new StringBuilder ();
			str.Append ( "AppInvitationCampaignStage " ).Append ( this.toJson ().ToString () ).Append ( "\n" );
			return str.ToString ();
		}
	}
}
