using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDESkillData : IGDEData
	{
		#region public exposed members
		private bool _owned;
		private string _name;
		private string _des;
		private int _price;
		private int _currency2;
		#endregion

		public GDESkillData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string ownedKey = "owned";
		private static string nameKey = "name";
		private static string desKey = "des";
		private static string priceKey = "price";
		private static string currency2Key = "currency2";
		#endregion

		#region custom properties
		public bool owned
		{
			get
			{
				return _owned;
			}
			set
			{
				if( _owned != value )
				{
					_owned = value;
					GDEDataManager.SetBool( _key, ownedKey, _owned );
				}
			}
		}
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				if( _name != value )
				{
					_name = value;
					GDEDataManager.SetString( _key, nameKey, _name );
				}
			}
		}
		public string des
		{
			get
			{
				return _des;
			}
			set
			{
				if( _des != value )
				{
					_des = value;
					GDEDataManager.SetString( _key, desKey, _des );
				}
			}
		}
		public int price
		{
			get
			{
				return _price;
			}
			set
			{
				if( _price != value )
				{
					_price = value;
					GDEDataManager.SetInt( _key, priceKey, _price );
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
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "Skill");
			dict.Merge( true, owned.ToGDEDict( ownedKey ) );
			dict.Merge( true, name.ToGDEDict( nameKey ) );
			dict.Merge( true, des.ToGDEDict( desKey ) );
			dict.Merge( true, price.ToGDEDict( priceKey ) );
			dict.Merge( true, currency2.ToGDEDict( currency2Key ) );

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
				dict.TryGetBool( ownedKey, out _owned );
				dict.TryGetString( nameKey, out _name );
				dict.TryGetString( desKey, out _des );
				dict.TryGetInt( priceKey, out _price );
				dict.TryGetInt( currency2Key, out _currency2 );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_owned = GDEDataManager.GetBool( _key, ownedKey, _owned );
			_name = GDEDataManager.GetString( _key, nameKey, _name );
			_des = GDEDataManager.GetString( _key, desKey, _des );
			_price = GDEDataManager.GetInt( _key, priceKey, _price );
			_currency2 = GDEDataManager.GetInt( _key, currency2Key, _currency2 );
		}

		public GDESkillData ShallowClone()
		{
			var clone = new GDESkillData( Guid.NewGuid().ToString() );
			
			clone.owned = owned;
			clone.name = name;
			clone.des = des;
			clone.price = price;
			clone.currency2 = currency2;
			
			return clone;
		}

		public GDESkillData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, ownedKey );
			GDEDataManager.ResetToDefault( _key, nameKey );
			GDEDataManager.ResetToDefault( _key, desKey );
			GDEDataManager.ResetToDefault( _key, priceKey );
			GDEDataManager.ResetToDefault( _key, currency2Key );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
