/*
 * Keeps one player record in memory and mirrors changes to GDEDataManager under this item's key
 * (_key). Scalar and single-reference properties write through on set, while the public list
 * fields reach the store only when their matching Set_ method is called. LoadFromDict seeds the
 * fields from a dictionary and then calls LoadFromSavedData, which asks GDEDataManager for each
 * field using the current value as the extra argument. The clone methods create new items under
 * fresh GUID keys. The Reset_ methods restore store defaults and read them back into the fields,
 * recursing into nested items.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDEPlayerDataData : IGDEData
	{
		#region public exposed members
		/// <summary>
		/// Backing fields for the write-through properties; assigning them directly, as
		/// LoadFromDict and the Reset_ methods do, changes only memory and sends nothing to
		/// GDEDataManager.
		/// </summary>
		private int _playerCharacterIndex;
		private int _numberOfLightBottle;
		private int _vp;
		private int _selectedSkinIndex;
		private int _energy;
		private int _currency2;
		private GDELevelData _lastOpenLevel;
		private GDETreeDataData _tree;
		/// <summary>
		/// Plain public lists: adding, removing or replacing elements is not stored until the
		/// matching Set_ method is called, which writes the whole list under its key.
		/// </summary>
		public List<GDELevelData> levels;
		public List<GDESkillData> skills;
		public List<GDEItemData> items;
		public List<GDEGameObjectStateRecordData> gameObjects;
		public List<GDECharacterSkinData> skins;
		public List<GDEGiftData> gifts;
		public List<GDEChallengeLevelData> challengeLevels;
		#endregion

		/// <summary>
		/// Besides the base setup, the constructor registers the key with GDEDataManager under the
		/// name this.SchemaName() returns, so every instance, clones included, is registered as
		/// soon as it is built.
		/// </summary>
		public GDEPlayerDataData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		/// <summary>
		/// These names are used both as dictionary keys in SaveToDict and LoadFromDict and as field
		/// keys in every GDEDataManager call, so one name must match across all of them.
		/// </summary>
		private static string playerCharacterIndexKey = "playerCharacterIndex";
		private static string numberOfLightBottleKey = "numberOfLightBottle";
		private static string vpKey = "vp";
		private static string selectedSkinIndexKey = "selectedSkinIndex";
		private static string energyKey = "energy";
		private static string currency2Key = "currency2";
		private static string lastOpenLevelKey = "lastOpenLevel";
		private static string treeKey = "tree";
		private static string levelsKey = "levels";
		private static string skillsKey = "skills";
		private static string itemsKey = "items";
		private static string gameObjectsKey = "gameObjects";
		private static string skinsKey = "skins";
		private static string giftsKey = "gifts";
		private static string challengeLevelsKey = "challengeLevels";
		#endregion

		#region custom properties
		public int playerCharacterIndex
		{
			get
			{
				return _playerCharacterIndex;
			}
			set
			{
				// The inequality check skips the store write when the same value is assigned
				// again. The same pattern is used in every property setter below.
				if( _playerCharacterIndex != value )
				{
					_playerCharacterIndex = value;
					GDEDataManager.SetInt( _key, playerCharacterIndexKey, _playerCharacterIndex );
				}
			}
		}
		public int numberOfLightBottle
		{
			get
			{
				return _numberOfLightBottle;
			}
			set
			{
				if( _numberOfLightBottle != value )
				{
					_numberOfLightBottle = value;
					GDEDataManager.SetInt( _key, numberOfLightBottleKey, _numberOfLightBottle );
				}
			}
		}
		public int vp
		{
			get
			{
				return _vp;
			}
			set
			{
				if( _vp != value )
				{
					_vp = value;
					GDEDataManager.SetInt( _key, vpKey, _vp );
				}
			}
		}
		public int selectedSkinIndex
		{
			get
			{
				return _selectedSkinIndex;
			}
			set
			{
				if( _selectedSkinIndex != value )
				{
					_selectedSkinIndex = value;
					GDEDataManager.SetInt( _key, selectedSkinIndexKey, _selectedSkinIndex );
				}
			}
		}
		public int energy
		{
			get
			{
				return _energy;
			}
			set
			{
				if( _energy != value )
				{
					_energy = value;
					GDEDataManager.SetInt( _key, energyKey, _energy );
				}
			}
		}
		public int currency2
		{
			get
			{
				return _currency2;
			}
			set
			{
				if( _currency2 != value )
				{
					_currency2 = value;
					GDEDataManager.SetInt( _key, currency2Key, _currency2 );
				}
			}
		}
		public GDELevelData lastOpenLevel
		{
			get
			{
				return _lastOpenLevel;
			}
			set
			{
				// For the reference properties, a write happens only when the assigned value
				// compares unequal to the held one, so assigning the same object again writes
				// nothing.
				if( _lastOpenLevel != value )
				{
					_lastOpenLevel = value;
					// Only the GDELevelData reference is handed to SetCustom; changes inside that
					// object are not stored by this setter.
					GDEDataManager.SetCustom<GDELevelData>( _key, lastOpenLevelKey, _lastOpenLevel );
				}
			}
		}
		public GDETreeDataData tree
		{
			get
			{
				return _tree;
			}
			set
			{
				if( _tree != value )
				{
					_tree = value;
					GDEDataManager.SetCustom<GDETreeDataData>( _key, treeKey, _tree );
				}
			}
		}
		/// <summary>
		/// Call after changing the list's contents; passing a null list here passes null to
		/// SetCustomList as it stands.
		/// </summary>
		public void Set_levels()
		{
			GDEDataManager.SetCustomList<GDELevelData>( _key, levelsKey, levels );
		}
		public void Set_skills()
		{
			GDEDataManager.SetCustomList<GDESkillData>( _key, skillsKey, skills );
		}
		public void Set_items()
		{
			GDEDataManager.SetCustomList<GDEItemData>( _key, itemsKey, items );
		}
		public void Set_gameObjects()
		{
			GDEDataManager.SetCustomList<GDEGameObjectStateRecordData>( _key, gameObjectsKey, gameObjects );
		}
		public void Set_skins()
		{
			GDEDataManager.SetCustomList<GDECharacterSkinData>( _key, skinsKey, skins );
		}
		public void Set_gifts()
		{
			GDEDataManager.SetCustomList<GDEGiftData>( _key, giftsKey, gifts );
		}
		public void Set_challengeLevels()
		{
			GDEDataManager.SetCustomList<GDEChallengeLevelData>( _key, challengeLevelsKey, challengeLevels );
		}
		#endregion

		/// <summary>
		/// Builds a dictionary tagged with "_gdeSchema" = "PlayerData" and merges in one ToGDEDict
		/// fragment per field, built from each field's key name. It reads the public properties and
		/// list fields, not GDEDataManager.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "PlayerData");
			dict.Merge( true, playerCharacterIndex.ToGDEDict( playerCharacterIndexKey ) );
			dict.Merge( true, numberOfLightBottle.ToGDEDict( numberOfLightBottleKey ) );
			dict.Merge( true, vp.ToGDEDict( vpKey ) );
			dict.Merge( true, selectedSkinIndex.ToGDEDict( selectedSkinIndexKey ) );
			dict.Merge( true, energy.ToGDEDict( energyKey ) );
			dict.Merge( true, currency2.ToGDEDict( currency2Key ) );
			dict.Merge( true, lastOpenLevel.ToGDEDict( lastOpenLevelKey ) );
			dict.Merge( true, tree.ToGDEDict( treeKey ) );
			dict.Merge( true, levels.ToGDEDict( levelsKey ) );
			dict.Merge( true, skills.ToGDEDict( skillsKey ) );
			dict.Merge( true, items.ToGDEDict( itemsKey ) );
			dict.Merge( true, gameObjects.ToGDEDict( gameObjectsKey ) );
			dict.Merge( true, skins.ToGDEDict( skinsKey ) );
			dict.Merge( true, gifts.ToGDEDict( giftsKey ) );
			dict.Merge( true, challengeLevels.ToGDEDict( challengeLevelsKey ) );

			return dict;
		}

		/// <summary>
		/// Walks everything this record references: each nested item is passed to
		/// GDEDataManager.UpdateItem and then asked to update its own nested items. The same
		/// rebuildKeyList flag is passed all the way down. List fields that are null are skipped.
		/// </summary>
		public override void UpdateCustomItems( bool rebuildKeyList )
		{
			GDEDataManager.UpdateItem( lastOpenLevel, rebuildKeyList );
			lastOpenLevel.UpdateCustomItems( rebuildKeyList );
			GDEDataManager.UpdateItem( tree, rebuildKeyList );
			tree.UpdateCustomItems( rebuildKeyList );
			if( levels != null )
			{
				for( int i = 0; i < levels.Count; i++ )
				{
					GDEDataManager.UpdateItem( levels[i], rebuildKeyList );
					levels[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( skills != null )
			{
				for( int i = 0; i < skills.Count; i++ )
				{
					GDEDataManager.UpdateItem( skills[i], rebuildKeyList );
					skills[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( items != null )
			{
				for( int i = 0; i < items.Count; i++ )
				{
					GDEDataManager.UpdateItem( items[i], rebuildKeyList );
					items[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( gameObjects != null )
			{
				for( int i = 0; i < gameObjects.Count; i++ )
				{
					GDEDataManager.UpdateItem( gameObjects[i], rebuildKeyList );
					gameObjects[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( skins != null )
			{
				for( int i = 0; i < skins.Count; i++ )
				{
					GDEDataManager.UpdateItem( skins[i], rebuildKeyList );
					skins[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( gifts != null )
			{
				for( int i = 0; i < gifts.Count; i++ )
				{
					GDEDataManager.UpdateItem( gifts[i], rebuildKeyList );
					gifts[i].UpdateCustomItems( rebuildKeyList );
				}
			}
			if( challengeLevels != null )
			{
				for( int i = 0; i < challengeLevels.Count; i++ )
				{
					GDEDataManager.UpdateItem( challengeLevels[i], rebuildKeyList );
					challengeLevels[i].UpdateCustomItems( rebuildKeyList );
				}
			}
		}

		/// <summary>
		/// Both branches end in LoadFromSavedData, so the values in dict act only as the starting
		/// point that LoadFromSavedData receives as extra arguments. A null dict skips straight to
		/// that step.
		/// </summary>
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			if( dict == null )
			{
				this.LoadFromSavedData( dataKey );
			}
			else
			{
				// The TryGet calls write straight into the backing fields, so loading causes no
				// SetInt or SetCustom calls back into the store.
				dict.TryGetInt( playerCharacterIndexKey, out _playerCharacterIndex );
				dict.TryGetInt( numberOfLightBottleKey, out _numberOfLightBottle );
				dict.TryGetInt( vpKey, out _vp );
				dict.TryGetInt( selectedSkinIndexKey, out _selectedSkinIndex );
				dict.TryGetInt( energyKey, out _energy );
				dict.TryGetInt( currency2Key, out _currency2 );
				// For nested single items, the dictionary holds only the child's key string. A new
				// object is built from that key; dataKeytemp is reused for both reads.
				string dataKeytemp;
				dict.TryGetString( lastOpenLevelKey, out dataKeytemp );
				_lastOpenLevel = new GDELevelData( dataKeytemp );
				dict.TryGetString( treeKey, out dataKeytemp );
				_tree = new GDETreeDataData( dataKeytemp );
				dict.TryGetCustomList( levelsKey, out levels );
				dict.TryGetCustomList( skillsKey, out skills );
				dict.TryGetCustomList( itemsKey, out items );
				dict.TryGetCustomList( gameObjectsKey, out gameObjects );
				dict.TryGetCustomList( skinsKey, out skins );
				dict.TryGetCustomList( giftsKey, out gifts );
				dict.TryGetCustomList( challengeLevelsKey, out challengeLevels );
							
				this.LoadFromSavedData( dataKey );
			}
		}

		/// <summary>
		/// Each getter call passes the field's current value as its third argument. After
		/// LoadFromDict, that means the dictionary values; on a fresh object, it means 0 or null.
		/// </summary>
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_playerCharacterIndex = GDEDataManager.GetInt( _key, playerCharacterIndexKey, _playerCharacterIndex );
			_numberOfLightBottle = GDEDataManager.GetInt( _key, numberOfLightBottleKey, _numberOfLightBottle );
			_vp = GDEDataManager.GetInt( _key, vpKey, _vp );
			_selectedSkinIndex = GDEDataManager.GetInt( _key, selectedSkinIndexKey, _selectedSkinIndex );
			_energy = GDEDataManager.GetInt( _key, energyKey, _energy );
			_currency2 = GDEDataManager.GetInt( _key, currency2Key, _currency2 );
			_lastOpenLevel = GDEDataManager.GetCustom<GDELevelData>( _key, lastOpenLevelKey, _lastOpenLevel );
			_tree = GDEDataManager.GetCustom<GDETreeDataData>( _key, treeKey, _tree );
			levels = GDEDataManager.GetCustomList<GDELevelData>( _key, levelsKey, levels );
			skills = GDEDataManager.GetCustomList<GDESkillData>( _key, skillsKey, skills );
			items = GDEDataManager.GetCustomList<GDEItemData>( _key, itemsKey, items );
			gameObjects = GDEDataManager.GetCustomList<GDEGameObjectStateRecordData>( _key, gameObjectsKey, gameObjects );
			skins = GDEDataManager.GetCustomList<GDECharacterSkinData>( _key, skinsKey, skins );
			gifts = GDEDataManager.GetCustomList<GDEGiftData>( _key, giftsKey, gifts );
			challengeLevels = GDEDataManager.GetCustomList<GDEChallengeLevelData>( _key, challengeLevelsKey, challengeLevels );
		}

		/// <summary>
		/// The clone gets a new GUID key, so it is registered as a separate item. Assigning through
		/// the properties writes only values that differ from the clone's starting fields. For
		/// example, if energy is 0, nothing is written for it, because the clone's _energy already
		/// starts at 0. Nested references are shared with the source. Each list is copied into a
		/// new List holding the same element objects and then stored with Set_; a null list stays
		/// null.
		/// </summary>
		public GDEPlayerDataData ShallowClone()
		{
			var clone = new GDEPlayerDataData( Guid.NewGuid().ToString() );
			
			clone.playerCharacterIndex = playerCharacterIndex;
			clone.numberOfLightBottle = numberOfLightBottle;
			clone.vp = vp;
			clone.selectedSkinIndex = selectedSkinIndex;
			clone.energy = energy;
			clone.currency2 = currency2;
			clone.lastOpenLevel = lastOpenLevel;
			clone.tree = tree;
			clone.levels = levels == null ? null : new List<GDELevelData>( levels );
			clone.Set_levels();
			clone.skills = skills == null ? null : new List<GDESkillData>( skills );
			clone.Set_skills();
			clone.items = items == null ? null : new List<GDEItemData>( items );
			clone.Set_items();
			clone.gameObjects = gameObjects == null ? null : new List<GDEGameObjectStateRecordData>( gameObjects );
			clone.Set_gameObjects();
			clone.skins = skins == null ? null : new List<GDECharacterSkinData>( skins );
			clone.Set_skins();
			clone.gifts = gifts == null ? null : new List<GDEGiftData>( gifts );
			clone.Set_gifts();
			clone.challengeLevels = challengeLevels == null ? null : new List<GDEChallengeLevelData>( challengeLevels );
			clone.Set_challengeLevels();
			
			return clone;
		}

		/// <summary>
		/// Starts from ShallowClone and then replaces the shared references with DeepClone copies.
		/// Each list is rebuilt from deep-cloned elements and stored again with Set_, replacing the
		/// shallow list that ShallowClone already stored. Unlike ShallowClone, a null source list
		/// becomes an empty list here.
		/// </summary>
		public GDEPlayerDataData DeepClone()
		{
			var clone = ShallowClone();
			
			clone.lastOpenLevel = lastOpenLevel.DeepClone();
			clone.tree = tree.DeepClone();
			clone.levels = new List<GDELevelData>();
			if( levels != null )
			{
				foreach( var item in levels )
				{
					clone.levels.Add( item.DeepClone() );
				}
			}
			clone.Set_levels();
			clone.skills = new List<GDESkillData>();
			if( skills != null )
			{
				foreach( var item in skills )
				{
					clone.skills.Add( item.DeepClone() );
				}
			}
			clone.Set_skills();
			clone.items = new List<GDEItemData>();
			if( items != null )
			{
				foreach( var item in items )
				{
					clone.items.Add( item.DeepClone() );
				}
			}
			clone.Set_items();
			clone.gameObjects = new List<GDEGameObjectStateRecordData>();
			if( gameObjects != null )
			{
				foreach( var item in gameObjects )
				{
					clone.gameObjects.Add( item.DeepClone() );
				}
			}
			clone.Set_gameObjects();
			clone.skins = new List<GDECharacterSkinData>();
			if( skins != null )
			{
				foreach( var item in skins )
				{
					clone.skins.Add( item.DeepClone() );
				}
			}
			clone.Set_skins();
			clone.gifts = new List<GDEGiftData>();
			if( gifts != null )
			{
				foreach( var item in gifts )
				{
					clone.gifts.Add( item.DeepClone() );
				}
			}
			clone.Set_gifts();
			clone.challengeLevels = new List<GDEChallengeLevelData>();
			if( challengeLevels != null )
			{
				foreach( var item in challengeLevels )
				{
					clone.challengeLevels.Add( item.DeepClone() );
				}
			}
			clone.Set_challengeLevels();
			
			return clone;
		}

		/// <summary>
		/// Each scalar Reset_ asks GDEDataManager to restore the field's default under this key. It
		/// then fetches the item's whole dictionary and copies just that one value into the backing
		/// field, so the setter and its write are bypassed.
		/// </summary>
		public void Reset_playerCharacterIndex()
		{
			GDEDataManager.ResetToDefault( _key, playerCharacterIndexKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( playerCharacterIndexKey, out _playerCharacterIndex );
		}
		public void Reset_numberOfLightBottle()
		{
			GDEDataManager.ResetToDefault( _key, numberOfLightBottleKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( numberOfLightBottleKey, out _numberOfLightBottle );
		}
		public void Reset_vp()
		{
			GDEDataManager.ResetToDefault( _key, vpKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( vpKey, out _vp );
		}
		public void Reset_selectedSkinIndex()
		{
			GDEDataManager.ResetToDefault( _key, selectedSkinIndexKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( selectedSkinIndexKey, out _selectedSkinIndex );
		}
		public void Reset_energy()
		{
			GDEDataManager.ResetToDefault( _key, energyKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( energyKey, out _energy );
		}
		public void Reset_currency2()
		{
			GDEDataManager.ResetToDefault( _key, currency2Key );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetInt( currency2Key, out _currency2 );
		}
		/// <summary>
		/// After the default key string is read, a new GDELevelData is built for that key and its
		/// own ResetAll is called, so the nested item's fields also go back to their defaults.
		/// </summary>
		public void Reset_lastOpenLevel()
		{
			GDEDataManager.ResetToDefault( _key, lastOpenLevelKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			string dataKey;
			dict.TryGetString( lastOpenLevelKey, out dataKey );
			_lastOpenLevel = new GDELevelData( dataKey );
			lastOpenLevel.ResetAll();
		}
		/// <summary>
		/// Same steps as Reset_lastOpenLevel, applied to the tree reference with GDETreeDataData.
		/// </summary>
		public void Reset_tree()
		{
			GDEDataManager.ResetToDefault( _key, treeKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			string dataKey;
			dict.TryGetString( treeKey, out dataKey );
			_tree = new GDETreeDataData( dataKey );
			tree.ResetAll();
		}
		/// <summary>
		/// The list is first read from the item's dictionary and then passed to GetCustomList as
		/// its extra argument. Each element is then reset through its own ResetAll. The same
		/// sequence repeats for every list Reset_ below.
		/// </summary>
		public void Reset_levels()
		{
			GDEDataManager.ResetToDefault( _key, levelsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDELevelData>( levelsKey, out levels );
			levels = GDEDataManager.GetCustomList<GDELevelData>( _key, levelsKey, levels );
			levels.ForEach( x => x.ResetAll() );
		}
		public void Reset_skills()
		{
			GDEDataManager.ResetToDefault( _key, skillsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDESkillData>( skillsKey, out skills );
			skills = GDEDataManager.GetCustomList<GDESkillData>( _key, skillsKey, skills );
			skills.ForEach( x => x.ResetAll() );
		}
		public void Reset_items()
		{
			GDEDataManager.ResetToDefault( _key, itemsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDEItemData>( itemsKey, out items );
			items = GDEDataManager.GetCustomList<GDEItemData>( _key, itemsKey, items );
			items.ForEach( x => x.ResetAll() );
		}
		public void Reset_gameObjects()
		{
			GDEDataManager.ResetToDefault( _key, gameObjectsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDEGameObjectStateRecordData>( gameObjectsKey, out gameObjects );
			gameObjects = GDEDataManager.GetCustomList<GDEGameObjectStateRecordData>( _key, gameObjectsKey, gameObjects );
			gameObjects.ForEach( x => x.ResetAll() );
		}
		public void Reset_skins()
		{
			GDEDataManager.ResetToDefault( _key, skinsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDECharacterSkinData>( skinsKey, out skins );
			skins = GDEDataManager.GetCustomList<GDECharacterSkinData>( _key, skinsKey, skins );
			skins.ForEach( x => x.ResetAll() );
		}
		public void Reset_gifts()
		{
			GDEDataManager.ResetToDefault( _key, giftsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDEGiftData>( giftsKey, out gifts );
			gifts = GDEDataManager.GetCustomList<GDEGiftData>( _key, giftsKey, gifts );
			gifts.ForEach( x => x.ResetAll() );
		}
		public void Reset_challengeLevels()
		{
			GDEDataManager.ResetToDefault( _key, challengeLevelsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			dict.TryGetCustomList<GDEChallengeLevelData>( challengeLevelsKey, out challengeLevels );
			challengeLevels = GDEDataManager.GetCustomList<GDEChallengeLevelData>( _key, challengeLevelsKey, challengeLevels );
			challengeLevels.ForEach( x => x.ResetAll() );
		}
		/// <summary>
		/// First resets every one of the fifteen field keys in the store. Next it runs the Reset_
		/// methods for the two nested references and seven lists so the child items are reset
		/// recursively; those calls reset their own keys a second time. Finally it reloads all
		/// fields through LoadFromDict, which is how the six scalar fields pick up their defaults
		/// without their own Reset_ methods.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, levelsKey );
			GDEDataManager.ResetToDefault( _key, playerCharacterIndexKey );
			GDEDataManager.ResetToDefault( _key, skillsKey );
			GDEDataManager.ResetToDefault( _key, itemsKey );
			GDEDataManager.ResetToDefault( _key, numberOfLightBottleKey );
			GDEDataManager.ResetToDefault( _key, vpKey );
			GDEDataManager.ResetToDefault( _key, lastOpenLevelKey );
			GDEDataManager.ResetToDefault( _key, gameObjectsKey );
			GDEDataManager.ResetToDefault( _key, skinsKey );
			GDEDataManager.ResetToDefault( _key, selectedSkinIndexKey );
			GDEDataManager.ResetToDefault( _key, energyKey );
			GDEDataManager.ResetToDefault( _key, currency2Key );
			GDEDataManager.ResetToDefault( _key, treeKey );
			GDEDataManager.ResetToDefault( _key, giftsKey );
			GDEDataManager.ResetToDefault( _key, challengeLevelsKey );

			Reset_lastOpenLevel();
			Reset_tree();
			Reset_levels();
			Reset_skills();
			Reset_items();
			Reset_gameObjects();
			Reset_skins();
			Reset_gifts();
			Reset_challengeLevels();

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
