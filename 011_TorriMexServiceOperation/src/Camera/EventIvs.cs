/*
 * Event-type codes for intelligent video detection, kept as uint constants on a sealed class with
 * no instance members. Each value is a single code, not a bit flag: the values count upward, so 3
 * is its own event rather than 1 combined with 2. A received type must therefore be compared with
 * == rather than masked. General detection codes run from 0x01 to 0x1B, and the traffic, snapshot
 * and alarm codes sit in the 0x100 block.
 */
namespace TorriMex.ServiceOperation.Camera
{
    /// <summary>
    /// 智能侦测类型，详细解释请看SDK文档
    /// </summary>
    public sealed class EventIvs
    {
        /// <summary>
        /// Being const, these values are copied into every referencing assembly at compile time, so
        /// changing one requires rebuilding those assemblies too.
        /// </summary>
        public const uint EVENT_IVS_ALL = 0x00000001;
        public const uint EVENT_IVS_CROSSLINEDETECTION = 0x00000002; //警戒线
        public const uint EVENT_IVS_CROSSREGIONDETECTION = 0x00000003; //警戒区
        public const uint EVENT_IVS_PASTEDETECTION = 0x00000004;  //贴边
        public const uint EVENT_IVS_LEFTDETECTION = 0x00000005; //物品遗留    
        public const uint EVENT_IVS_STAYDETECTION = 0x00000006; //区域逗留
        public const uint EVENT_IVS_WANDERDETECTION = 0x00000007;  //单人徘徊
        public const uint EVENT_IVS_PRESERVATION = 0x00000008; //物品保全
        public const uint EVENT_IVS_MOVEDETECTION = 0x00000009; //移动侦测
        public const uint EVENT_IVS_TAILDETECTION = 0x0000000A; //尾随侦测
        public const uint EVENT_IVS_RIOTERDETECTION = 0x0000000B; // 人员聚集
        public const uint EVENT_IVS_FIREDETECTION = 0x0000000C;//火焰侦测
        public const uint EVENT_IVS_SMOKEDETECTION = 0x0000000D; //烟雾侦测
        public const uint EVENT_IVS_FIGHTDETECTION = 0x0000000E; //打架侦测
        public const uint EVENT_IVS_FLOWSTAT = 0x0000000F; //流量统计
        public const uint EVENT_IVS_NUMBERSTAT = 0x00000010; //人数统计
        public const uint EVENT_IVS_CAMERACOVERDDETECTION = 0x00000011; //视频遮挡
        public const uint EVENT_IVS_CAMERAMOVEDDETECTION = 0x00000012; //摄像头位置改变    
        public const uint EVENT_IVS_VIDEOABNORMALDETECTION = 0x00000013; //视频亮度异常
        /// <summary>
        /// Carries the same comment text as the previous constant but is a separate code, 0x14
        /// (20), so the two must be told apart by value.
        /// </summary>
        public const uint EVENT_IVS_VIDEOBADDETECTION = 0x00000014; //视频亮度异常
        public const uint EVENT_IVS_TRAFFICCONTROL = 0x00000015; //交通路口事件
        public const uint EVENT_IVS_TRAFFICACCIDENT = 0x00000016;//交通事故事件
        public const uint EVENT_IVS_TRAFFICJUNCTION = 0x00000017; //交通卡口事件
        public const uint EVENT_IVS_TRAFFICGATE = 0x00000018; //卡口事件
        public const uint EVENT_TRAFFICSNAPSHOT = 0x00000019; //违章建筑事件
        public const uint EVENT_IVS_FACEDETECT = 0x0000001A; //人脸检测
        public const uint EVENT_IVS_TRAFFICJAM = 0x0000001B; //交通堵塞

        // 交通行为相关
        public const uint EVENT_IVS_TRAFFIC_RUNREDLIGHT = 0x00000100;  // 交通灯-闯红灯       	
        /// <summary>
        /// The parentheses around these literals change nothing. The traffic-light run continues
        /// from 0x100, so 0x101 is 257.
        /// </summary>
        public const uint EVENT_IVS_TRAFFIC_OVERLINE = (0x00000101);       				// 交通灯-压线
        public const uint EVENT_IVS_TRAFFIC_RETROGRADE = (0x00000102);         			// 交通灯-逆行
        public const uint EVENT_IVS_TRAFFIC_TURNLEFT = (0x00000103);   					// 交通灯-左转弯
        public const uint EVENT_IVS_TRAFFIC_TURNRIGHT = (0x00000104);  					// 交通灯-右转弯
        public const uint EVENT_IVS_TRAFFIC_UTURN = (0x00000105);      					// 交通灯-掉头
        public const uint EVENT_IVS_TRAFFIC_OVERSPEED = (0x00000106);  					// 交通灯-超速
        public const uint EVENT_IVS_TRAFFIC_UNDERSPEED = (0x00000107); 					// 交通灯-低速
        public const uint EVENT_IVS_TRAFFIC_PARKING = (0x00000108);    					// 交通灯-违章停车
        public const uint EVENT_IVS_TRAFFIC_WRONGROUTE = (0x00000109);     				// 交通灯-不按车道行驶
        public const uint EVENT_IVS_TRAFFIC_CROSSLANE = (0x0000010A);  					// 交通灯-变更车道
        public const uint EVENT_IVS_TRAFFIC_OVERYELLOWLINE = (0x0000010B); // 交通灯-压黄线
        public const uint EVENT_IVS_TRAFFIC_DRIVINGONSHOULDER = (0x0000010C);		    // 交通灯-驶路肩
        public const uint EVENT_IVS_TRAFFIC_YELLOWPLATEINLANE = (0x0000010E); 	        // 交通灯-大车占小车道
        public const uint EVENT_IVS_TRAFFIC_PEDESTRAINPRIORITY = (0x0000010F); 		    // 交通灯-斑马线行人优先
        /// <summary>
        /// Listed with the traffic-light group, but its value 0x11F sits between 0x11E and 0x120
        /// further down.
        /// </summary>
        public const uint EVENT_IVS_CROSSFENCEDETECTION = (0x0000011F);   				// 交通灯-进入警戒区

        // 抓拍类事件
        public const uint EVENT_IVS_ELECTROSPARKDETECTION = (0x00000110); 				// 电火花检测事件
        /// <summary>
        /// 0x110 through 0x119 (272 to 281) form one consecutive run of snapshot codes.
        /// </summary>
        public const uint EVENT_IVS_TRAFFIC_NOPASSING = (0x00000111);  					// 仅电警抓拍，事件触发后叠加禁会通行标志在图片上
        public const uint EVENT_IVS_ABNORMALRUNDETECTION = (0x00000112);   				// 非机动车占道
        public const uint EVENT_IVS_RETROGRADEDETECTION = (0x00000113);    				// 逆行
        public const uint EVENT_IVS_INREGIONDETECTION = (0x00000114);  					// 进入或离开区域事件
        public const uint EVENT_IVS_TAKENAWAYDETECTION = (0x00000115); 					// 物品搬移、物品遗留事件
        public const uint EVENT_IVS_PARKINGDETECTION = (0x00000116);   					// 停车事件
        public const uint EVENT_IVS_FACERECOGNITION = (0x00000117);  					// 人脸识别事件
        public const uint EVENT_IVS_TRAFFIC_MANUALSNAP = (0x00000118); 					// 手动抓拍事件
        public const uint EVENT_IVS_TRAFFIC_FLOWSTATE = (0x00000119); 					// 交通灯-车辆异常事件
        /// <summary>
        /// Written in decimal but continuing the hex run: 282 is 0x11A and 283 is 0x11B.
        /// </summary>
        public const uint EVENT_IVS_TRAFFIC_STAY = 282;									// 交通灯-人员徘徊
        public const uint EVENT_IVS_TRAFFIC_VEHICLEINROUTE = 283;							// 交通灯-有车占道

        // callback doesn't parse
        public const uint EVENT_ALARM_MOTIONDETECT = (0x0000011C);		    			// alarm motion detect event
        /// <summary>
        /// 0x11C and 0x11D are alarm codes numbered inside the same block as the IVS events.
        /// </summary>
        public const uint EVENT_ALARM_LOCALALARM = (0x0000011D);		        			// alarm local alarm event
        public const uint EVENT_IVS_PRISONERRISEDETECTION = (0x0000011E);				// 起身事件
        public const uint EVENT_IVS_TRAFFIC_TOLLGATE = (0x00000120);                   // 收费站口事件
        public const uint EVENT_IVS_DENSITYDETECTION = (0x00000121);                   // 密度检测事件，数量超过阈值触发，左下角绿色、左上角红色矩形标志表示当前画面密度等级，OSD叠加最后一帧
        public const uint EVENT_IVS_VIDEODIAGNOSIS = (0x00000122);                     // 视频诊断事件

        /// <summary>
        /// In decimal these are 299, 300 and 308; like every other code, they are matched by exact
        /// value.
        /// </summary>
        public const uint EVENT_IVS_TRAFFIC_PARKINGSPACEPARKING = (0x0000012B);		    	//路边停车位-有车停入
        public const uint EVENT_IVS_TRAFFIC_PARKINGSPACENOPARKING = (0x0000012C);			//路边停车位-有车离开
        public const uint EVENT_IVS_TRAFFIC_PARKINGSPACEOVERLINE = (0x00000134);			//路边停车位-有车压线

        // 这个类型不用与attach报警
        public const uint EVENT_IVS_TRAFFIC_ALL = 0x000001FF;      // 交通灯-所有事件类型
    }  
}
