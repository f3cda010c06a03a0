using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDESettingsData : IGDEData
	{
		#region public exposed members
		private bool _musicOn;
		private bool _soundOn;
		#endregion

		public GDESettingsData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string musicOnKey = "musicOn";
		private static string soundOnKey = "soundOn";
		#endregion

		#region custom properties
		public bool musicOn
		{
			get
			{
				return _musicOn;
			}
			set
			{
				if( _musicOn != value )
				{
					_musicOn = value;
					GDEDataManager.SetBool( _key, musicOnKey, _musicOn );
				}
			}
		}
		public bool soundOn
		{
			get
			{
				return _soundOn;
			}
			set
			{
				if( _soundOn != value )
				{
					_soundOn = value;
					GDEDataManager.SetBool( _key, soundOnKey, _soundOn );
				}
			}
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "Settings");
			dict.Merge( true, musicOn.ToGDEDict( musicOnKey ) );
			dict.Merge( true, soundOn.ToGDEDict( soundOnKey ) );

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
				dict.TryGetBool( musicOnKey, out _musicOn );
				dict.TryGetBool( soundOnKey, out _soundOn );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_musicOn = GDEDataManager.GetBool( _key, musicOnKey, _musicOn );
			_soundOn = GDEDataManager.GetBool( _key, soundOnKey, _soundOn );
		}

		public GDESettingsData ShallowClone()
		{
			var clone = new GDESettingsData( Guid.NewGuid().ToString() );
			
			clone.musicOn = musicOn;
			clone.soundOn = soundOn;
			
			return clone;
		}

		public GDESettingsData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, musicOnKey );
			GDEDataManager.ResetToDefault( _key, soundOnKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
