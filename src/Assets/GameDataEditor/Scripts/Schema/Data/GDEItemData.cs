using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDEItemData : IGDEData
	{
		#region public exposed members
		private bool _owned;
		private string _name;
		private string _des;
		private int _price;
		private bool _isNew;
		#endregion

		public GDEItemData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string ownedKey = "owned";
		private static string nameKey = "name";
		private static string desKey = "des";
		private static string priceKey = "price";
		private static string isNewKey = "isNew";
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
		public bool isNew
		{
			get
			{
				return _isNew;
			}
			set
			{
				if( _isNew != value )
				{
					_isNew = value;
					GDEDataManager.SetBool( _key, isNewKey, _isNew );
				}
			}
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "Item");
			dict.Merge( true, owned.ToGDEDict( ownedKey ) );
			dict.Merge( true, name.ToGDEDict( nameKey ) );
			dict.Merge( true, des.ToGDEDict( desKey ) );
			dict.Merge( true, price.ToGDEDict( priceKey ) );
			dict.Merge( true, isNew.ToGDEDict( isNewKey ) );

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
				dict.TryGetBool( isNewKey, out _isNew );
				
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
			_isNew = GDEDataManager.GetBool( _key, isNewKey, _isNew );
		}

		public GDEItemData ShallowClone()
		{
			var clone = new GDEItemData( Guid.NewGuid().ToString() );
			
			clone.owned = owned;
			clone.name = name;
			clone.des = des;
			clone.price = price;
			clone.isNew = isNew;
			
			return clone;
		}

		public GDEItemData DeepClone()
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
			GDEDataManager.ResetToDefault( _key, isNewKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
