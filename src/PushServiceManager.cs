using UnityEngine;
using System;
using ArabicSupport;
using VoxelBusters.NativePlugins;
using System.Collections;
using System.Collections.Generic;
#if UNITY_IOS
#endif



public class PushServiceManager : MonoBehaviour
{
    public static PushServiceManager instance;

    private bool tokenRegistered;

    //local Pushes
    private bool localPushes_general;
    private bool localPushes_1;
    private bool localPushes_2;
    private bool localPushes_3;
    private bool localPushes_4;
    private bool localPushes_5;
    private bool localPushes_6;
    private bool localPushes_7;
    private bool localPushes_8;
    private bool localPushes_9;
    private bool localPushes_10;
    private bool localPushes_11;
    private bool localPushes_12;
    private bool localPushes_13;
    private bool localPushes_14;
    private bool localPushes_15;
    private bool localPushes_16;


    void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("PushServiceManager is \"Don't destroy\" !! Any instance outside from Loading scene must be deleted");
            Destroy(instance.gameObject);
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

   public void InitPushes(SimpleJSON.JSONNode data)
    {
        if (data["config_localPushes_general"].AsInt <= 0)
        {
            return;
        }
        localPushes_general = true;
        localPushes_1 = data["config_localPushes_1"].AsInt > 0;
        localPushes_2 = data["config_localPushes_2"].AsInt > 0;
        localPushes_3 = data["config_localPushes_3"].AsInt > 0;
        localPushes_4 = data["config_localPushes_4"].AsInt > 0;
        localPushes_5 = data["config_localPushes_5"].AsInt > 0;
        localPushes_6 = data["config_localPushes_6"].AsInt > 0;
        localPushes_7 = data["config_localPushes_7"].AsInt > 0;
        localPushes_8 = data["config_localPushes_8"].AsInt > 0;
        localPushes_9 = data["config_localPushes_9"].AsInt > 0;
        localPushes_10 = data["config_localPushes_10"].AsInt > 0;
        localPushes_11 = data["config_localPushes_11"].AsInt > 0;
        localPushes_12 = data["config_localPushes_12"].AsInt > 0;
        localPushes_13 = data["config_localPushes_13"].AsInt > 0;
        localPushes_14 = data["config_localPushes_14"].AsInt > 0;
        localPushes_15 = data["config_localPushes_15"].AsInt > 0;
        localPushes_16 = data["config_localPushes_16"].AsInt > 0;

        NPBinding.NotificationService.ClearNotifications();
        

        // Register notifications
        NPBinding.NotificationService.RegisterNotificationTypes(	NotificationType.Badge
                                                                    | NotificationType.Sound
                                                                    | NotificationType.Alert);
        NPBinding.NotificationService.RegisterForRemoteNotifications();
    }

    

    // --------------- DELEGATES ---------------

    void OnEnable ()
    {
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;

        // Register notification service events
        NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
    }

    void OnDisable ()
    {
        // Remove notification service events
        NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;

        NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;

    }

    void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
    {
        // Skip if already registered or no token
        if(tokenRegistered || string.IsNullOrEmpty(_deviceToken))
        {
            return;
        }
        
        tokenRegistered = true;

        //Store deviceToken
        Services.instance.StoreDeviceToken(_deviceToken);
        User.instance.deviceToken = _deviceToken;
    }
    
    void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
    {
        if (_notification.UserInfo != null)
        {
            var frm = FriendRequestManager.GetInstance();

            if (frm == null)
                return;

            if (_notification.UserInfo["type"].ToString() == "1") //duelo
            {
                frm.ReceiveMatchRequest(_notification.UserInfo["idFB"].ToString());
            }
            if (_notification.UserInfo["type"].ToString() == "2") //cancelación
            {
                frm.CancelRequest();
            }
        }

    }

    //Local pushes

    public void LocalPushesSchedeule()
    {
        NPBinding.NotificationService.CancelAllLocalNotification();
        if (!localPushes_general)
        {
            return;
        }
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
       
        const double _3Days = 259200;   //3 Days
        const double _1Days = 86400;    //1 Day
        const double _1Hour = 3600;     //1 Hour

        double daysFromStart = cur_time - User.instance.registerDate;

        bool is3DayAndMore = daysFromStart >= _3Days;

        double from_season_start = cur_time - User.instance.season_start;

        double to_season_end = User.instance.season_end - cur_time;

        double to_season_next = User.instance.season_next - cur_time;

        if (localPushes_1 && daysFromStart <= _1Days)
        {
            string content = User.instance.FreeTournament ? I18NDictionary.Get("local_push_1_cont", false) : I18NDictionary.Get("local_push_1_cont_alt", false);
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(_1Days - daysFromStart), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, content));
        }

        if (localPushes_2)
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(2 * _1Days), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_2_cont", false)));
        }

        if (localPushes_3)
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(4 * _1Days), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_3_cont", false)));
        }

        if (localPushes_4 && to_season_next >= 0)
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_next + 3 * _1Days + 21 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_4_cont", false)));
        }

        if (localPushes_5 && (from_season_start < 5 * _1Days - 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(User.instance.season_start + (5 * _1Days - 3 * _1Hour) - cur_time), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_5_cont", false)));
        }

        if (localPushes_6 && is3DayAndMore && (from_season_start < 7 * _1Days - 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(User.instance.season_start + (7 * _1Days - 3 * _1Hour) - cur_time), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_6_cont", false)));
        }   
        
        if (localPushes_7 && (from_season_start < 10 * _1Days - 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(User.instance.season_start + (10 * _1Days - 3 * _1Hour) - cur_time), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_7_cont", false)));
        }

        if (localPushes_8 && (from_season_start < 12 * _1Days - 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(User.instance.season_start + (12 * _1Days - 3 * _1Hour) - cur_time), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_8_cont", false)));
        }

        if (localPushes_9 && (is3DayAndMore) && (from_season_start <= 15 * _1Days - 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(User.instance.season_start + (15 * _1Days - 3 * _1Hour) - cur_time), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_9_cont", false)));
        }

        if (localPushes_10 && is3DayAndMore && (to_season_end >= 10 * _1Days + 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_end - 10 * _1Days - 3 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_10_cont", false)));
        }

        if (localPushes_11 && is3DayAndMore && (to_season_end >= 7 * _1Days + 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_end - 7 * _1Days - 3 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_11_cont", false)));
        }

        if (localPushes_12 && is3DayAndMore && (to_season_end >= 3 * _1Days + 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_end - 3 * _1Days - 3 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_12_cont", false)));
        }

        if (localPushes_13 && is3DayAndMore && (to_season_end >= 1 * _1Days + 3 * _1Hour))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_end - 1 * _1Days - 3 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_13_cont", false)));
        }

        if (localPushes_14 && is3DayAndMore && (to_season_next >= 0))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_next + 21 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_14_cont", false)));
        }

        if (localPushes_15 && (to_season_next >= 0))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(to_season_next + 4 * _1Days + 21 * _1Hour), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_15_cont", false)));
        }

        if (localPushes_16 && (OfferManager.GetRemainingTime() > _1Days))
        {
            NPBinding.NotificationService.ScheduleLocalNotification(LocalPush((long)(_1Days), VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, Application.productName, I18NDictionary.Get("local_push_16_cont", false)));
        }
        
    }

  
     public CrossPlatformNotification LocalPush(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, string titulo, string contenido)
    {
        // User info
        IDictionary _userInfo = new Dictionary<string, string>();
        _userInfo[ "data" ]     = Application.productName;

		CrossPlatformNotification.iOSSpecificProperties iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        iOSProperties.HasAction = true;
        iOSProperties.AlertAction = Application.productName;

		CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        androidProperties.ContentTitle = titulo;
        androidProperties.TickerText = Application.productName;
        androidProperties.LargeIcon = "AppIcon512.png";
        // Return cros platform notification
        return 	new CrossPlatformNotification() {
										AlertBody 			= contenido,
                                        FireDate 			= System.DateTime.Now.AddSeconds(_fireAfterSec),
										RepeatInterval 		= _repeatInterval,
                                        UserInfo            = _userInfo,
                                        iOSProperties       = iOSProperties,
										AndroidProperties 	= androidProperties
									};
    }

}
