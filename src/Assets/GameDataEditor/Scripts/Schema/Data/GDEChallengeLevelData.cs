using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDEChallengeLevelData : IGDEData
	{
		#region public exposed members
		private int _index;
		private int _state;
		private int _bestStep;
		private int _lastStep;
		#endregion

		public GDEChallengeLevelData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string indexKey = "index";
		private static string stateKey = "state";
		private static string bestStepKey = "bestStep";
		private static string lastStepKey = "lastStep";
		#endregion

		#region custom properties
		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				if( _index != value )
				{
					_index = value;
					GDEDataManager.SetInt( _key, indexKey, _index );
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
		public int bestStep
		{
			get
			{
				return _bestStep;
			}
			set
			{
				if( _bestStep != value )
				{
					_bestStep = value;
					GDEDataManager.SetInt( _key, bestStepKey, _bestStep );
				}
			}
		}
		public int lastStep
		{
			get
			{
				return _lastStep;
			}
			set
			{
				if( _lastStep != value )
				{
					_lastStep = value;
					GDEDataManager.SetInt( _key, lastStepKey, _lastStep );
				}
			}
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "ChallengeLevel");
			dict.Merge( true, index.ToGDEDict( indexKey ) );
			dict.Merge( true, state.ToGDEDict( stateKey ) );
			dict.Merge( true, bestStep.ToGDEDict( bestStepKey ) );
			dict.Merge( true, lastStep.ToGDEDict( lastStepKey ) );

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
				dict.TryGetInt( indexKey, out _index );
				dict.TryGetInt( stateKey, out _state );
				dict.TryGetInt( bestStepKey, out _bestStep );
				dict.TryGetInt( lastStepKey, out _lastStep );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_index = GDEDataManager.GetInt( _key, indexKey, _index );
			_state = GDEDataManager.GetInt( _key, stateKey, _state );
			_bestStep = GDEDataManager.GetInt( _key, bestStepKey, _bestStep );
			_lastStep = GDEDataManager.GetInt( _key, lastStepKey, _lastStep );
		}

		public GDEChallengeLevelData ShallowClone()
		{
			var clone = new GDEChallengeLevelData( Guid.NewGuid().ToString() );
			
			clone.index = index;
			clone.state = state;
			clone.bestStep = bestStep;
			clone.lastStep = lastStep;
			
			return clone;
		}

		public GDEChallengeLevelData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, indexKey );
			GDEDataManager.ResetToDefault( _key, stateKey );
			GDEDataManager.ResetToDefault( _key, bestStepKey );
			GDEDataManager.ResetToDefault( _key, lastStepKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
