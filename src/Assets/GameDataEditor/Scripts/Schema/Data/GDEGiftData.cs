using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDEGiftData : IGDEData
	{
		#region public exposed members
		private int _levelIndex;
		private int _state;
		#endregion

		public GDEGiftData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string levelIndexKey = "levelIndex";
		private static string stateKey = "state";
		#endregion

		#region custom properties
		public int levelIndex
		{
			get
			{
				return _levelIndex;
			}
			set
			{
				if( _levelIndex != value )
				{
					_levelIndex = value;
					GDEDataManager.SetInt( _key, levelIndexKey, _levelIndex );
				}
			}
		}
		public int state
		{
			get
			{
				return _state;
			}
			set
			{
				if( _state != value )
				{
					_state = value;
					GDEDataManager.SetInt( _key, stateKey, _state );
				}
			}
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "Gift");
			dict.Merge( true, levelIndex.ToGDEDict( levelIndexKey ) );
			dict.Merge( true, state.ToGDEDict( stateKey ) );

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
				dict.TryGetInt( levelIndexKey, out _levelIndex );
				dict.TryGetInt( stateKey, out _state );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_levelIndex = GDEDataManager.GetInt( _key, levelIndexKey, _levelIndex );
			_state = GDEDataManager.GetInt( _key, stateKey, _state );
		}

		public GDEGiftData ShallowClone()
		{
			var clone = new GDEGiftData( Guid.NewGuid().ToString() );
			
			clone.levelIndex = levelIndex;
			clone.state = state;
			
			return clone;
		}

		public GDEGiftData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, levelIndexKey );
			GDEDataManager.ResetToDefault( _key, stateKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
