/*
 * Address book demo deriving from NPDisabledFeatureDemo that holds only fields: column width, row
 * height 150, a 50-contact cap, contacts, pictures and a scroll view.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        private float m_eachColumnWidth;
		private float m_eachRowHeight = 150f;
		private int m_maxContactsToRender = 50;
		private AddressBookContact[] m_contactsInfo;
		private Texture[] m_contactPictures;
		private GUIScrollView m_contactsScrollView;
    }
}
