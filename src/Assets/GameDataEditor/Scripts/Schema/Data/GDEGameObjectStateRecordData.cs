using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDEGameObjectStateRecordData : IGDEData
	{
		#region public exposed members
		private string _id;
		private string _state;
		#endregion

		public GDEGameObjectStateRecordData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string idKey = "id";
		private static string stateKey = "state";
		#endregion

		#region custom properties
		public string id
		{
			get
			{
				return _id;
			}
			set
			{
				if( _id != value )
				{
					_id = value;
					GDEDataManager.SetString( _key, idKey, _id );
				}
			}
		}
		public string state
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
					GDEDataManager.SetString( _key, stateKey, _state );
				}
			}
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "GameObjectStateRecord");
			dict.Merge( true, id.ToGDEDict( idKey ) );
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
				dict.TryGetString( idKey, out _id );
				dict.TryGetString( stateKey, out _state );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_id = GDEDataManager.GetString( _key, idKey, _id );
			_state = GDEDataManager.GetString( _key, stateKey, _state );
		}

		public GDEGameObjectStateRecordData ShallowClone()
		{
			var clone = new GDEGameObjectStateRecordData( Guid.NewGuid().ToString() );
			
			clone.id = id;
			clone.state = state;
			
			return clone;
		}

		public GDEGameObjectStateRecordData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, idKey );
			GDEDataManager.ResetToDefault( _key, stateKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
