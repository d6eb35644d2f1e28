using System.Collections.Generic;
using System.Linq;
using Zalriria.Enums;
using UnityEngine;

namespace Zalriria.DynamicParameters
{
    /// <summary>
    ///   <para>Helper class for handling Parameters efficiently.</para>
    /// </summary>
    [System.Serializable]
	public class DynamicParameters
	{
		public IntParameters ints;
		public FloatParameters floats;
		public StringParameters strings;
		public ObjectParameters	objects;
		public ObjectParameters	prefabs;

		public DynamicParameters ()
		{
			// Initialize empty collections so we don't run into NULL exceptions
			ints = new IntParameters();
			floats = new FloatParameters();
			strings = new StringParameters();
			objects = new ObjectParameters(false);
			prefabs = new ObjectParameters(true);
		}
	}
	
	/// <summary>
	/// Array-based twin of FloatParameters with the same pairing of idList[i] and valuesList[i].
	/// Converting in either direction copies the contents, so the two objects do not share storage.
	/// </summary>
	[System.Serializable]
    public class SerializableFloatParameters
	{
		public string[] 	idList;
		public float[]		valuesList;

		public SerializableFloatParameters () {}

		/// <summary>
		/// Throws ArgumentNullException if either array is still null, as it is after the empty
		/// constructor. Arrays of unequal length are copied unchanged.
		/// </summary>
		public FloatParameters ConvertToStandardClass ()
		{
			return new FloatParameters
			{
				idList 		= new List<string>(idList),
				valuesList 	= new List<float>(valuesList)
			};
		}
	}

    /// <summary>
    ///   <para>Helper class for handling a Dictionary of Floats.</para>
    /// </summary>

	[System.Serializable]
	public class FloatParameters
	{
		/// <summary>
		/// Two parallel lists: idList[i] is the key for valuesList[i]. Every add or remove must
		/// touch both at the same index, and Register never adds a second entry for an id already
		/// present.
		/// </summary>
		public List<string>		idList;
		public List<float> 		valuesList;

		public FloatParameters()
		{
			// Initialize empty collections so we don't run into NULL exceptions
			idList = new List<string>();
			valuesList = new List<float>();
		}

		public SerializableFloatParameters ConvertToSerializableClass ()
		{
			return new SerializableFloatParameters
			{
				idList 		= idList.ToArray(),
				valuesList 	= valuesList.ToArray()
			};
		}
		

        /// 
        /// <summary>
        ///   <para>Returns the string ID list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of String IDs.</para>
        /// </returns>
        /// 
        public List<string> GetIDList ()
        {
			// Returns the live list, not a copy. Adding or removing through it bypasses Register
			// and can leave idList and valuesList of different lengths.
			return idList;
        }
		

        /// 
        /// <summary>
        ///   <para>Returns the float values list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of Float values.</para>
        /// </returns>
        /// 
        public List<float> GetValuesList ()
        {
			return valuesList;
        }
		

        /// 
        /// <summary>
        ///   <para>Registers a new parameter with the specified float value through an ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the parameter.</para>
        /// </param>
        /// <param name="value">
        ///   <para>The value of the parameter.</para>
        /// </param>
        /// 
        public void Register (string id, float value)
        {
            // Zero stands for 'absent': registering 0 never creates an entry and removes an
            // existing one, so GetByID cannot tell a stored zero from a missing id. Example:
            // Register("speed", 2.5f) stores it, Register("speed", 0) removes it, and
            // GetByID("speed") then gives 0.
            int _index = FindIndexFor(id);

            if (_index == -1)
            {
                // If it's not already existing, create a new entry
                if (value != 0)
                {
                    idList.Add(id);
                    valuesList.Add (value);
                }
            }
            else
            {
                // Update the existing value
                if (value != 0)
                {
                    valuesList[_index] = value;
                }
                // If the new value is 0, simply remove the entry
                else
                {
                    RemoveAt (_index);
                }
            }
        }
		

        /// 
        /// <summary>
        ///   <para>Clears all the collections.</para>
        /// </summary>
        /// 
        public void Clear ()
        {
			idList.Clear();
			valuesList.Clear();
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (string id)
        {
			// Returns the first matching index, or -1 when the id is absent or the list is empty.
			return idList.FindIndex(e => e == id);
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given value.</para>
        /// </summary>
        /// <param name="value">
        ///   <para>The value to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (float value)
        {
			// Exact float equality, so a value produced by arithmetic may not match a stored value
			// that prints the same. Returns the first match, or -1.
			return valuesList.FindIndex(e => e == value);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry at a given index.</para>
        /// </summary>
        /// <param name="index">
        ///   <para>The index where to remove an entry.</para>
        /// </param>
        /// 
        public void RemoveAt (int index)
        {
			// Removes from both lists at the same index to keep them paired. An index outside
			// valuesList throws ArgumentOutOfRangeException before idList is changed.
			valuesList.RemoveAt(index);
			idList.RemoveAt(index);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the entry to remove.</para>
        /// </param>
        /// 
        public bool Remove (string id)
        {
			// Returns false and changes nothing when the id is absent.
			int index = FindIndexFor(id);
			if(index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
        }

        /// 
        /// <summary>
        ///   <para>Returns the value for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// <returns>
        ///   <para>The value for the given ID.</para>
        /// </returns>
        /// 
        public float GetByID (string id)
        {
			// The Count check covers lists of unequal length, e.g. after direct edits or
			// conversion from mismatched arrays. The error is logged and 0 returned, the same as
			// for a missing id.
			if(idList.Contains(id))
			{
				var index = FindIndexFor(id);
				if(index < valuesList.Count)
                    return valuesList[index];
                else {
                    Debug.LogError("valuesList and idList are not of same length - wrong values will be returned");
                    return 0;
                }
			}
			else
			{
				return 0;
			}
        }
	}
	

	/// <summary>
    ///   <para>Serializable Class which represents IntParameters. Usually used to store parameters into the game setup. Use IntParameters to access parameters during runtime.</para>
    /// </summary>
	[System.Serializable]
    public class SerializableIntParameters
	{
		public string[] 	idList;
		public int[]		valuesList;

		public SerializableIntParameters () {}
		
        /// <summary>
        ///   <para>Converts the serializable class to IntParameters for better access during runtime.</para>
        /// </summary>
		public IntParameters ConvertToStandardClass ()
		{
			return new IntParameters
			{
				idList 		= new List<string>(idList),
				valuesList 	= new List<int>(valuesList)
			};
		}
	}
	

	/// <summary>
    ///   <para>Helper class for handling a Dictionary of Integers.</para>
    /// </summary>
	[System.Serializable]
    public class IntParameters
	{
		/// <summary>
		/// Same parallel-list layout and rules as FloatParameters, with 0 as the absent value.
		/// </summary>
		public List<string>		idList;
		public List<int> 	valuesList;

		public IntParameters()
		{
			// Initialize empty collections so we don't run into NULL exceptions
			idList = new List<string>();
			valuesList = new List<int>();
		}

		public SerializableIntParameters ConvertToSerializableClass ()
		{
			return new SerializableIntParameters
			{
				idList 		= idList.ToArray(),
				valuesList 	= valuesList.ToArray()
			};
		}
		

        /// 
        /// <summary>
        ///   <para>Returns the string ID list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of String IDs.</para>
        /// </returns>
        /// 
        public List<string> GetIDList ()
        {
			// Returns the live list; edits through it bypass Register and can unpair the two
			// lists.
			return idList;
        }
		

        /// 
        /// <summary>
        ///   <para>Returns the integer values list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of Integer values.</para>
        /// </returns>
        /// 
        public List<int> GetValuesList ()
        {
			return valuesList;
        }
		

        /// 
        /// <summary>
        ///   <para>Registers a new parameter with the specified integer value through an ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the parameter.</para>
        /// </param>
        /// <param name="value">
        ///   <para>The value of the parameter.</para>
        /// </param>
        /// 
        public void Register (string id, int value)
        {
            // Registering 0 removes the id, so 0 and a missing id read the same from GetByID.
            // Example: Register("lives", 3) then Register("lives", 0) leaves no entry.
            int _index = FindIndexFor(id);

            if (_index == -1)
            {
                // If it's not already existing, create a new entry
                if (value != 0)
                {
                    idList.Add(id);
                    valuesList.Add (value);
                }
            }
            else
            {
                // Update the existing value
                if (value != 0)
                {
                    valuesList[_index] = value;
                }
                // If the new value is 0, simply remove the entry
                else
                {
                    RemoveAt (_index);
                }
            }
        }
		

        /// 
        /// <summary>
        ///   <para>Clears all the collections.</para>
        /// </summary>
        /// 
        public void Clear ()
        {
			idList.Clear();
			valuesList.Clear();
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (string id)
        {
			return idList.FindIndex(e => e == id);
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given value.</para>
        /// </summary>
        /// <param name="value">
        ///   <para>The value to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (int value)
        {
			return valuesList.FindIndex(e => e == value);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry at a given index.</para>
        /// </summary>
        /// <param name="index">
        ///   <para>The index where to remove an entry.</para>
        /// </param>
        /// 
        public void RemoveAt (int index)
        {
			// Both lists lose the same index; an out-of-range index throws before idList is
			// changed.
			valuesList.RemoveAt(index);
			idList.RemoveAt(index);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the entry to remove.</para>
        /// </param>
        /// 
        public bool Remove (string id)
        {
			int index = FindIndexFor(id);
			if(index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
        }

        /// 
        /// <summary>
        ///   <para>Returns the value for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// <returns>
        ///   <para>The value for the given ID.</para>
        /// </returns>
        /// 
        public int GetByID (string id)
        {
			if(idList.Contains(id))
			{
				var index = FindIndexFor(id);
				// Guards against lists of unequal length; 0 is then returned as for a missing id.
				if (index < valuesList.Count)
                    return valuesList[index];
                else {
                    Debug.LogError("valuesList and idList are not of same length - wrong values will be returned");
                    return 0;
                }
			}
			else
			{
				return 0;
			}
        }
	}

	/// <summary>
	///   <para>Helper class for handling a Dictionary of Strings.</para>
	/// </summary>
	[System.Serializable]
	public class StringParameters
	{
		public List<string>		idList;
		public List<string> 	valuesList;

		public StringParameters()
		{
			idList = new List<string>();
			valuesList = new List<string>();
		}
	}

	/// <summary>
	///   <para>Helper class for handling a Dictionary of GameObjects, scene objects or prefabs.</para>
	/// </summary>
	[System.Serializable]
	public class ObjectParameters
	{
		public List<string>		idList;
		public List<GameObject> 	valuesList;
		public bool				arePrefabs;

		public ObjectParameters(bool arePrefabs)
		{
			idList = new List<string>();
			valuesList = new List<GameObject>();
			this.arePrefabs = arePrefabs;
		}
	}

    /// <summary>
    ///   <para>Helper class for handling lists of GameObjects.</para>
    /// </summary>
    [System.Serializable]
	public class ObjectListParameters
	{
		/// <summary>
		/// Parallel lists: idList[i] names the GameObject group valuesList[i]. Register never adds
		/// a second entry for an id already present.
		/// </summary>
		public List<string>		idList;
		[SerializeField] public List<ObjectList> 	valuesList;

		public ObjectListParameters()
		{
            // Initialize empty collections so we don't run into NULL exceptions
            idList = new List<string>();
			valuesList = new List<ObjectList>();
		}

		#region Getters

        /// 
        /// <summary>
        ///   <para>Returns the string ID list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of String IDs.</para>
        /// </returns>
        /// 
        public List<string> GetIDList ()
        {
			return idList;
        }
		
        /// 
        /// <summary>
        ///   <para>Returns the values list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of Lists of GameObjects.</para>
        /// </returns>
        /// 
        public List<ObjectList> GetValuesList ()
        {
			return valuesList;
        }

		#endregion
        
        /// 
        /// <summary>
        ///   <para>Registers a new parameter with the specified GameObject values through an ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the parameter.</para>
        /// </param>
        /// <param name="newValues">
        ///   <para>The values of the parameter.</para>
        /// </param>
        /// 
        public void Register (string id, List<GameObject> newValues)
        {
            // Defaults to appending to an existing group rather than replacing it.
            Register(id, newValues, false);
        }

        public void Register(string id, List<GameObject> newValues, bool replaceContent)
        {
            // A null or empty list is ignored, so this overload never creates an empty group and
            // never removes an entry.
            if (newValues == null)
                return;

            if (newValues.Count == 0)
                return;

            // The caller's list instance is stored, not copied. Later changes to it, including
            // appends from a later Register for this id, are seen by both the caller and this
            // entry.
            var newObjectList = new ObjectList();
            newObjectList.list = newValues;

            int index = FindIndexFor(id);

            if (index == -1)
            {
                // If it's not already existing, create a new entry
                idList.Add(id);
                valuesList.Add(newObjectList);
            }
            else
            {
                if (replaceContent)
                {
                    // The group now holds the caller's list instance rather than a copy.
                    valuesList[index].list = newObjectList.list;
                }
                else
                {
                    // AddRange keeps duplicates. Example: group [A, B] plus [B, C] becomes [A, B,
                    // B, C].
                    valuesList[index].list.AddRange(newObjectList.list);
                }              
            }
        }



        public void Register (string id, GameObject value)
        {
            // Defaults to unique: the group is reset to just this object, and a null value removes
            // the whole entry.
            Register(id, value, true);
        }

        public void Register (string id, GameObject value, bool isUniqueValue)
        {
            // With isUniqueValue the group is reset to [value], and the Contains check below then
            // finds value and adds nothing. Without it, value is appended only if absent and null
            // is ignored. A null value for an unknown id does nothing.
            int index = FindIndexFor(id);
			
			if (index == -1)
			{
				// If it's not already existing, create a new entry
				if (value != null)
				{
					idList.Add(id);
					valuesList.Add(new ObjectList(new List<GameObject>() { value } ));
				}
			}
			else
			{
				// If the new value is marked as unique, clear existing list
				if (isUniqueValue)
				{
					if (value != null)
					{
						// Update the existing value
						valuesList[index].list = new List<GameObject>() { value };
					}
					// If the new value is null, simply remove the entry
					else
					{
						// After this removal index no longer points at this entry. The check below
						// tests value != null first, so valuesList[index] is not read in this
						// case.
						RemoveAt (index);
					}
				}
				
				
				// If the non null new value doesn't exist in the list, add it
				if (value != null && ! valuesList[index].list.Contains(value))
				{
					valuesList[index].list.Add(value);
				}
			}
        }

        public void UnRegister (string id, GameObject value)
        {
			// Removes only the first occurrence of value; a missing id or a null value does
			// nothing. Dropping the entry once its group is empty means this method never leaves
			// an empty group behind.
			int index = FindIndexFor(id);
			if ((index != -1) && (value != null))
			{
				valuesList[index].list.Remove(value);
				
				// Remove the full entry if it does not contain any values anymore
				if (valuesList[index].list.Count == 0)
				{
					RemoveAt(index);
				}
			}
        }
		

        /// 
        /// <summary>
        ///   <para>Clears all the collections.</para>
        /// </summary>
        /// 
        public void Clear ()
        {
			idList.Clear();
			valuesList.Clear();
        }
		

        public bool HasID (string pID)
		{
			return idList.Contains(pID);
		}
		

        public bool HasValue (GameObject pValue)
		{
			bool _containsValue = false;
			for (int i = 0; i < valuesList.Count; i++)
			{
				_containsValue = valuesList[i].list.Contains(pValue);
				if (_containsValue)
				{
					return true;
				}
			}
			
			return false;
		}
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (string id)
        {
            return idList.FindIndex(e => e == id);
        }


        /// 
        /// <summary>
        ///   <para>Finds an index for a given value.</para>
        /// </summary>
        /// <param name="value">
        ///   <para>The value to search for.</para>
        /// </param>
        /// 
        public int FindIndexForValue (GameObject value)
        {
			// Returns the index of the first group holding value, or -1.
			return valuesList.FindIndex(e => e.list.Contains(value));
        }
		

        public string FindIdForValue (GameObject value)
        {
			// When one object sits in several groups, only the first group's id is returned.
			// string.Empty is returned when no group holds value.
			var index = FindIndexForValue(value);
			if(index > -1)
			{
				return idList[index];
			}
			return string.Empty;
        }

        /// 
        /// <summary>
        ///   <para>Removes an entry at a given index.</para>
        /// </summary>
        /// <param name="index">
        ///   <para>The index where to remove an entry.</para>
        /// </param>
        /// 
        public void RemoveAt (int index)
        {
			valuesList.RemoveAt(index);
			idList.RemoveAt(index);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the entry to remove.</para>
        /// </param>
        /// 
        public bool Remove (string id)
        {
			int index = FindIndexFor(id);
			if(index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
        }

        public List<GameObject> GetByID (string id)
        {
        	// An existing id returns the stored list itself, so edits change the entry. A missing
        	// id returns a new empty list each call, and edits to it are not kept.
        	if(idList.Contains(id))
			{
				var index = FindIndexFor(id);
				if(index < valuesList.Count)
					return valuesList[index].list;
                else
                {
                    Debug.LogError("valuesList and idList are not of same length - wrong values will be returned");
                    return new List<GameObject>();
                }
			}
			else
            {
                return new List<GameObject>();
			}
        }

        public ObjectListParameters GetParametersByPartialID(PartialString filterCommand, string stringValue)
        {
            // The result's groups are the same list instances as in this object, so changes
            // through either are shared. Empty groups are left out, because Register ignores empty
            // lists.
            ObjectListParameters newParameters = new ObjectListParameters();

            for (int iterator = 0; iterator < idList.Count; iterator++)
            {
                // PartialString values other than these four match nothing. StartsWith, Contains
                // and EndsWith are case-sensitive, and a null stringValue throws for those three.
                switch (filterCommand)
                {
                    case PartialString.Identical:
                        if (idList[iterator] == stringValue)
                        {
                            newParameters.Register(idList[iterator], valuesList[iterator].list);
                        }
                        break;
                    case PartialString.StartsWith:
                        if (idList[iterator].StartsWith(stringValue))
                        {
                            newParameters.Register(idList[iterator], valuesList[iterator].list);
                        }
                        break;
                    case PartialString.Contains:
                        if (idList[iterator].Contains(stringValue))
                        {
                            newParameters.Register(idList[iterator], valuesList[iterator].list);
                        }
                        break;
                    case PartialString.EndsWith:
                        if (idList[iterator].EndsWith(stringValue))
                        {
                            newParameters.Register(idList[iterator], valuesList[iterator].list);
                        }
                        break;
                }
            }

            return newParameters;
        }

        [System.Serializable]
        public class ObjectList
        {
            public List<GameObject> list;

            public ObjectList()
            {
                list = new List<GameObject>();
            }

            /// <summary>
            /// Stores values as given, without copying.
            /// </summary>
            public ObjectList(List<GameObject> values)
            {
                list = values;
            }
        }
	}


	#region ColorParameters

    [System.Serializable]
    public class ColorParameters
	{
		public List<string>		idList;
		public List<Color> 	valuesList;

		/// <summary>
		/// Acts as the 'absent' marker, as 0 does in the numeric classes: Register never stores it
		/// and GetByID returns it for a missing id. Changing it later can leave stored entries
		/// equal to it, which RemoveNullValueEntries clears.
		/// </summary>
		[SerializeField] public Color defaultColor = Color.white;

		public ColorParameters()
		{
			// Initialize empty collections so we don't run into NULL exceptions
			idList = new List<string>();
			valuesList = new List<Color>();
		}


        /// 
        /// <summary>
        ///   <para>Checks whether the supplied ID is present in the ID list.</para>
        /// </summary>
        /// <param name="pID">
        ///   <para>The ID to search for.</para>
        /// </param>
        public bool ContainsID(string pID)
		{
			return idList.Contains(pID);
		}

        /// 
        /// <summary>
        ///   <para>Returns the string ID list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of String IDs.</para>
        /// </returns>
        /// 
        public List<string> GetIDList ()
        {
			return idList;
        }
		

        /// 
        /// <summary>
        ///   <para>Returns the color values list.</para>
        /// </summary>
        /// <returns>
        ///   <para>The list of Color values.</para>
        /// </returns>
        /// 
        public List<Color> GetValuesList ()
        {
			return valuesList;
        }
		

        /// 
        /// <summary>
        ///   <para>Registers a new parameter with the specified Color value through an ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the parameter.</para>
        /// </param>
        /// <param name="value">
        ///   <para>The value of the parameter.</para>
        /// </param>
        /// 
        public void Register (string id, Color value)
        {
            // Unity's Color == compares approximately, so a value within a tiny distance of
            // defaultColor counts as the default and removes the entry instead of being stored.
            int index = FindIndexFor(id);
			
			if (index == -1)
			{
				// If the id isn't already existing, create a new entry (unless the new value is the defaultColor)
				if (value != defaultColor)
				{
					idList.Add(id);
					valuesList.Add (value);
				}
			}
			else
			{
				// Update the existing value (unless the new value is the defaultColor)
				if (value != defaultColor)
				{
					valuesList[index] = value;
				}
				// If the new value is defaultColor, simply remove the entry
				else
				{
					RemoveAt (index);
				}
			}
        }
		

        /// 
        /// <summary>
        ///   <para>Clears all the collections.</para>
        /// </summary>
        /// 
        public void Clear ()
        {
			idList.Clear();
			valuesList.Clear();
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (string id)
        {
			return idList.FindIndex(e => e == id);
        }
		

        /// 
        /// <summary>
        ///   <para>Finds an index for a given value.</para>
        /// </summary>
        /// <param name="value">
        ///   <para>The value to search for.</para>
        /// </param>
        /// 
        public int FindIndexFor (Color value)
        {
			return valuesList.FindIndex(e => e == value);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry at a given index.</para>
        /// </summary>
        /// <param name="index">
        ///   <para>The index where to remove an entry.</para>
        /// </param>
        /// 
        public void RemoveAt (int index)
        {
			valuesList.RemoveAt(index);
			idList.RemoveAt(index);
        }
		

        /// 
        /// <summary>
        ///   <para>Removes an entry for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID of the entry to remove.</para>
        /// </param>
        /// 
        public bool Remove (string id)
        {
			int index = FindIndexFor(id);
			if(index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
        }


        /// 
        /// <summary>
        ///   <para>Removes all entries whose value equals the default color.</para>
        /// </summary>
        /// 
        public void RemoveNullValueEntries ()
		{
			// Each pass removes the last matching entry from both lists at the same index, until
			// no value equals defaultColor. An empty list exits at once. Example: [white, red,
			// white] with default white becomes [red] after two passes.
			while (valuesList.Contains (defaultColor))
			{
				int index = valuesList.FindLastIndex (e => e == defaultColor);
				valuesList.RemoveAt (index);
				idList.RemoveAt (index);
			}
        }
		

        /// 
        /// <summary>
        ///   <para>Returns the value for a given ID.</para>
        /// </summary>
        /// <param name="id">
        ///   <para>The ID to search for.</para>
        /// </param>
        /// <returns>
        ///   <para>The value for the given ID.</para>
        /// </returns>
        /// 
        public Color GetByID (string id)
        {
			// A missing id, or an index past the end of valuesList, yields defaultColor.
			if(idList.Contains(id))
			{
				var index = FindIndexFor(id);
				if(index < valuesList.Count)
                    return valuesList[index];
                else {
                    Debug.LogError("valuesList and idList are not of same length - wrong values will be returned");
                    return defaultColor;
                }
			}
			else
			{
				return defaultColor;
			}
        }
	}

	#endregion
}
