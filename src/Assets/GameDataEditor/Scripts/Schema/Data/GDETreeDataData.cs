using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDETreeDataData : IGDEData
	{
		#region public exposed members
		private int _level;
		private int _currentGrowNum;
		private int _lastRewardTime;
		public List<int> currentFruits;
		#endregion

		public GDETreeDataData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string levelKey = "level";
		private static string currentGrowNumKey = "currentGrowNum";
		private static string lastRewardTimeKey = "lastRewardTime";
		private static string currentFruitsKey = "currentFruits";
		#endregion

		#region custom properties
		public int level
		{
			get
			{
				return _level;
			}
			set
			{
				if( _level != value )
				{
					_level = value;
					GDEDataManager.SetInt( _key, levelKey, _level );
				}
			}
		}
		public int currentGrowNum
		{
			get
			{
				return _currentGrowNum;
			}
			set
			{
				if( _currentGrowNum != value )
				{
					_currentGrowNum = value;
					GDEDataManager.SetInt( _key, currentGrowNumKey, _currentGrowNum );
				}
			}
		}
		public int lastRewardTime
		{
			get
			{
				return _lastRewardTime;
			}
			set
			{
				if( _lastRewardTime != value )
				{
					_lastRewardTime = value;
					GDEDataManager.SetInt( _key, lastRewardTimeKey, _lastRewardTime );
				}
			}
		}
		public void Set_currentFruits()
		{
			GDEDataManager.SetIntList( _key, currentFruitsKey, currentFruits );
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "TreeData");
			dict.Merge( true, level.ToGDEDict( levelKey ) );
			dict.Merge( true, currentGrowNum.ToGDEDict( currentGrowNumKey ) );
			dict.Merge( true, lastRewardTime.ToGDEDict( lastRewardTimeKey ) );
			dict.Merge( true, currentFruits.ToGDEDict( currentFruitsKey ) );

			return dict;
		}

		public override void UpdateCustomItems( bool rebuildKeyList )
		{
		}

		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			if( dict == null )
			{
				this.LoadFromSavedData( dataKey );
			}
			else
			{
				dict.TryGetInt( levelKey, out _level );
				dict.TryGetInt( currentGrowNumKey, out _currentGrowNum );
				dict.TryGetInt( lastRewardTimeKey, out _lastRewardTime );
				dict.TryGetIntList( currentFruitsKey, out currentFruits );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_level = GDEDataManager.GetInt( _key, levelKey, _level );
			_currentGrowNum = GDEDataManager.GetInt( _key, currentGrowNumKey, _currentGrowNum );
			_lastRewardTime = GDEDataManager.GetInt( _key, lastRewardTimeKey, _lastRewardTime );
			currentFruits = GDEDataManager.GetIntList( _key, currentFruitsKey, currentFruits );
		}

		public GDETreeDataData ShallowClone()
		{
			var clone = new GDETreeDataData( Guid.NewGuid().ToString() );
			
			clone.level = level;
			clone.currentGrowNum = currentGrowNum;
			clone.lastRewardTime = lastRewardTime;
			clone.currentFruits = currentFruits == null ? null : new List<int>( currentFruits );
			clone.Set_currentFruits();
			
			return clone;
		}

		public GDETreeDataData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, levelKey );
			GDEDataManager.ResetToDefault( _key, currentGrowNumKey );
			GDEDataManager.ResetToDefault( _key, lastRewardTimeKey );
			GDEDataManager.ResetToDefault( _key, currentFruitsKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
