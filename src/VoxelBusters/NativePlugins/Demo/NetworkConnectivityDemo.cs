/*
 * Network connectivity demo deriving from NPDisabledFeatureDemo and adding no members.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NetworkConnectivityDemo : NPDisabledFeatureDemo
    {
    }
}
