/*
 * Demo deriving from NPDisabledFeatureDemo whose only member is a serialized NotificationType
 * marked with EnumMaskField.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class RemoteNotificationTest : NPDisabledFeatureDemo
    {
        [SerializeField]
		[EnumMaskField(typeof(NotificationType))]
		private NotificationType m_notificationType;
    }
}
