using System;
using UnityEngine;
using System.Collections.Generic;


using GameDataEditor;

namespace GameDataEditor
{
	public class GDECharacterSkinData : IGDEData
	{
		#region public exposed members
		private string _name;
		private bool _owned;
		private bool _isRewardBySubscribe;
		private string _des;
		private int _price;
		private int _realMoney;
		private int _currency2;
		private string _imagePath;
		private string _iapID;
		public List<string> skillType;
		#endregion

		public GDECharacterSkinData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		#region custom keys
		private static string nameKey = "name";
		private static string ownedKey = "owned";
		private static string isRewardBySubscribeKey = "isRewardBySubscribe";
		private static string desKey = "des";
		private static string priceKey = "price";
		private static string realMoneyKey = "realMoney";
		private static string currency2Key = "currency2";
		private static string imagePathKey = "imagePath";
		private static string iapIDKey = "iapID";
		private static string skillTypeKey = "skillType";
		#endregion

		#region custom properties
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
		public bool isRewardBySubscribe
		{
			get
			{
				return _isRewardBySubscribe;
			}
			set
			{
				if( _isRewardBySubscribe != value )
				{
					_isRewardBySubscribe = value;
					GDEDataManager.SetBool( _key, isRewardBySubscribeKey, _isRewardBySubscribe );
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
		public int realMoney
		{
			get
			{
				return _realMoney;
			}
			set
			{
				if( _realMoney != value )
				{
					_realMoney = value;
					GDEDataManager.SetInt( _key, realMoneyKey, _realMoney );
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
		public string imagePath
		{
			get
			{
				return _imagePath;
			}
			set
			{
				if( _imagePath != value )
				{
					_imagePath = value;
					GDEDataManager.SetString( _key, imagePathKey, _imagePath );
				}
			}
		}
		public string iapID
		{
			get
			{
				return _iapID;
			}
			set
			{
				if( _iapID != value )
				{
					_iapID = value;
					GDEDataManager.SetString( _key, iapIDKey, _iapID );
				}
			}
		}
		public void Set_skillType()
		{
			GDEDataManager.SetStringList( _key, skillTypeKey, skillType );
		}
		#endregion

		public override Dictionary<string, object> SaveToDict()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add( "_gdeSchema", "CharacterSkin");
			dict.Merge( true, name.ToGDEDict( nameKey ) );
			dict.Merge( true, owned.ToGDEDict( ownedKey ) );
			dict.Merge( true, isRewardBySubscribe.ToGDEDict( isRewardBySubscribeKey ) );
			dict.Merge( true, des.ToGDEDict( desKey ) );
			dict.Merge( true, price.ToGDEDict( priceKey ) );
			dict.Merge( true, realMoney.ToGDEDict( realMoneyKey ) );
			dict.Merge( true, currency2.ToGDEDict( currency2Key ) );
			dict.Merge( true, imagePath.ToGDEDict( imagePathKey ) );
			dict.Merge( true, iapID.ToGDEDict( iapIDKey ) );
			dict.Merge( true, skillType.ToGDEDict( skillTypeKey ) );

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
				dict.TryGetString( nameKey, out _name );
				dict.TryGetBool( ownedKey, out _owned );
				dict.TryGetBool( isRewardBySubscribeKey, out _isRewardBySubscribe );
				dict.TryGetString( desKey, out _des );
				dict.TryGetInt( priceKey, out _price );
				dict.TryGetInt( realMoneyKey, out _realMoney );
				dict.TryGetInt( currency2Key, out _currency2 );
				dict.TryGetString( imagePathKey, out _imagePath );
				dict.TryGetString( iapIDKey, out _iapID );
				dict.TryGetStringList( skillTypeKey, out skillType );
				
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_name = GDEDataManager.GetString( _key, nameKey, _name );
			_owned = GDEDataManager.GetBool( _key, ownedKey, _owned );
			_isRewardBySubscribe = GDEDataManager.GetBool( _key, isRewardBySubscribeKey, _isRewardBySubscribe );
			_des = GDEDataManager.GetString( _key, desKey, _des );
			_price = GDEDataManager.GetInt( _key, priceKey, _price );
			_realMoney = GDEDataManager.GetInt( _key, realMoneyKey, _realMoney );
			_currency2 = GDEDataManager.GetInt( _key, currency2Key, _currency2 );
			_imagePath = GDEDataManager.GetString( _key, imagePathKey, _imagePath );
			_iapID = GDEDataManager.GetString( _key, iapIDKey, _iapID );
			skillType = GDEDataManager.GetStringList( _key, skillTypeKey, skillType );
		}

		public GDECharacterSkinData ShallowClone()
		{
			var clone = new GDECharacterSkinData( Guid.NewGuid().ToString() );
			
			clone.name = name;
			clone.owned = owned;
			clone.isRewardBySubscribe = isRewardBySubscribe;
			clone.des = des;
			clone.price = price;
			clone.realMoney = realMoney;
			clone.currency2 = currency2;
			clone.imagePath = imagePath;
			clone.iapID = iapID;
			clone.skillType = skillType == null ? null : new List<string>( skillType );
			clone.Set_skillType();
			
			return clone;
		}

		public GDECharacterSkinData DeepClone()
		{
			var clone = ShallowClone();
			
			return clone;
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, nameKey );
			GDEDataManager.ResetToDefault( _key, ownedKey );
			GDEDataManager.ResetToDefault( _key, isRewardBySubscribeKey );
			GDEDataManager.ResetToDefault( _key, desKey );
			GDEDataManager.ResetToDefault( _key, priceKey );
			GDEDataManager.ResetToDefault( _key, realMoneyKey );
			GDEDataManager.ResetToDefault( _key, currency2Key );
			GDEDataManager.ResetToDefault( _key, imagePathKey );
			GDEDataManager.ResetToDefault( _key, iapIDKey );
			GDEDataManager.ResetToDefault( _key, skillTypeKey );

			Dictionary<string, object> dict;
			GDEDataManager.Get( _key, out dict );
			this.LoadFromDict( _key, dict );
		}
	}
}
