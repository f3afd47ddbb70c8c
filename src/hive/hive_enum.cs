/*
 * Enumerations in the hive namespace cover authentication, engagement events, friends,
 * permissions, dialogs, relations, purchases, login, offerwall, promotion, tracking and zones.
 * Every one except IAPType takes implicit values counting from zero, so inserting or reordering a
 * member shifts the value of every member after it.
 */
namespace hive {
 	/// <summary>
	/// Authentication maintenance action type.
	/// </summary>
	public enum AuthMaintenanceActionType {
		OPEN_URL,
		EXIT,
		DONE
	}

	/// <summary>
	/// Engagement event state.
	/// </summary>
	public enum EngagementEventState {
		BEGIN,
		FINISH,
		START,
		END
	}
	
	/// <summary>
	/// There are fourteen members, from EVENT_TYPE at 0 to IAP_PROMOTE at 13, and the blank lines
	/// do not affect the numbering.
	/// </summary>
	public enum EngagementEventType {
		EVENT_TYPE,
		PROMOTION_VIEW,
		OFFERWALL_VIEW,
		USERACQUISTION,
		COUPON,
		AUTH_LOGIN_VIEW,

		SOCIAL_CAFE_VIEW,
		SOCIAL_INQUIRY_VIEW,
		SOCIAL_INVITATION_VIEW,
		SOCIAL_MESSAGE,

		EVENT,
		
		/// <summary>
		/// EVENT is 10, so the IAP_ members take 11, 12 and 13.
		/// </summary>
		IAP_UPDATED,
		IAP_PURCHASE,
		IAP_PROMOTE
	}

 	public enum FriendType {
		IN_GAME,
		OUT_GAME,
		INVITED,
		ALL_GAME
 	}

	public enum HIVEPermissionType {
		SDWRITE,
	}
	
 	public enum HiveDialogType {
		HOME,
		GAME,
		USER,
		CAFE,
		INQUIRY,
		MESSAGE,
 	}
 
	public enum HiveRelationRoute {
		DEFAULT,
		HIVE,
		FACEBOOK,
		GAME,
		CONTACT,
 	}

	public enum IAPType {
		/// <summary>
		/// Values start at 1, so a zeroed IAPType matches no named store.
		/// </summary>
		APPLE_APPSTORE = 1,
		GOOGLE_PLAYSTORE = 2,
		HIVE_LEBI = 3,
		ONESTORE = 4,
	}

 	public enum LoginType {
		GUEST,
		ACCOUNT,
		SELECT,
		AUTO,
		NORMAL
 	}

 	public enum OfferwallState {
		ENABLED,
		DISABLED,
		UNKNOWN
 	}

	public enum PromotionBadgeTarget {
		NEWS,
		NOTICE,
		CUSTOMVIEW,
		CUSTOMBOARD
 	}

	public enum PromotionCustomType {
		VIEW,
		BOARD,
		SPOT,
		DIRECT
	}
	public enum PromotionEventType {
		OPEN,
		CLOSE,
		START_PLAYBACK,
		FINISH_PLAYBACK,
		EXIT
	}
	public enum PromotionType {
		BANNER,
		NEWS,
		NOTICE
	}

	/// <summary>
	/// TRACKING_TYPE.
	/// </summary>
	public enum TrackingType {
		PARTYTRACK,
		ADJUST,
		TUNE
	}

 	public enum ZoneType {
		SANDBOX,
		TEST,
		REAL
	}
}
