/*
 * Notification demo holding a serialized NotificationType marked with EnumMaskField, and a list of
 * scheduled notification IDs that starts empty.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NotificationDemo : NPDisabledFeatureDemo
    {
        [SerializeField]
		[EnumMaskField(typeof(NotificationType))]
		private NotificationType m_notificationType;
		private ArrayList m_scheduledNotificationIDList = new ArrayList();
    }
}
