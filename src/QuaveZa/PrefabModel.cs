/*
 * Maps string keys to prefab paths and stores the prefab name and that map through ISerializable
 * under the keys "name_" and "data_". LoadForFile reads a model saved with mySerializer.Serializer
 * from a Resources path under kOutPrefabModelPath, logging and returning null when that fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace QuaveZa
{
	// -- プレハブへのパス管理クラス
	[System.Serializable]
	public class PrefabModel : ISerializable
	{
		/// <summary>
		/// Relative to the Resources folder: LoadForFile with "stage01" loads
		/// "_bin_data/out_prefab_model/stage01", the ".bytes" file written by
		/// SaveToAssetsResources.
		/// </summary>
		public const string kOutPrefabModelPath = "_bin_data/out_prefab_model/";

		// プレハブ名
		public String name_;

		// パス管理
		private Dictionary<string,string> data_ = new Dictionary<string, string>();

		public Dictionary<string,string> Data
		{
			get { return data_; }
			private set { data_ = value; }
		}

		//デフォルトコンストラクタ
		public PrefabModel(){ }
		
		//デシリアライズ時に使用するコンストラクタ
		public PrefabModel( SerializationInfo info, StreamingContext ctxt ) 
		{
			name_ = ( String )info.GetValue( "name_", typeof(String) );
			data_ = ( Dictionary<string,string> )info.GetValue( "data_", typeof(Dictionary<string,string>) );
		}
		
		//シリアライズ時に使用するメソッド
		public void GetObjectData( SerializationInfo info,StreamingContext ctxt ) 
		{
			info.AddValue( "name_", name_ );
			info.AddValue( "data_", data_ );
		}

		/// <summary>
		/// ノード追加。ゲーム開始時に行う
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="path">Path.</param>
		/// <param name="name">Name.</param>
		public bool AddNode(string key, string path, string name)
		{
			if( ! data_.ContainsKey(key) )
			{
				// Path and name are joined as they are, so path needs its trailing slash:
				// AddNode("k", "ui/", "btn") stores "ui/btn". A repeated key keeps the first value
				// and returns false.
				data_.Add( key, path + name );
				return true;
			}
			else
			{
				Debug.LogError("PrefabModel.AddNode() - fail : already contains key : " + key + "\n");
				return false;
			}
		}

		/// <summary>
		/// ノードを配列で取得。パスにスラッシュが2つ以上あるとき用に、パスを/でスプリットした配列で取得する。配列は最低でも1つあります。
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="key">Key.</param>
		public string[] GetValue(string key)
		{
			if( data_.ContainsKey(key) )
			{
				// A trailing slash yields an empty last element, e.g. "ui/" gives ["ui", ""]; a
				// missing key returns null, so callers must check before indexing.
				string[] str_list = data_[key].Split('/');
				return str_list;
			}
			else
			{
				Debug.LogError("PrefabModel not contains key : " + key + "\n");
				return null;
			}
		}

		/// <summary>
		/// ログ確認
		/// </summary>
		public void ToLog()
		{
			foreach(KeyValuePair<String, String> node in data_) 
			{
				Debug.Log("node.Key : " + node.Key + "\n");
				Debug.Log("node.Value : " + node.Value + "\n");
			}
		}

		/// <summary>
		/// ファイルから内容を読み込む
		/// </summary>
		/// <param name="file_name">File name.</param>
		public static PrefabModel LoadForFile(string file_name)
		{
			// Null comes back when the resource is missing, when deserialization throws, or when
			// the stored object is not a PrefabModel.
			PrefabModel model = mySerializer.Serializer.LoadAtAssetsResources<PrefabModel>( kOutPrefabModelPath + file_name ) as PrefabModel;
			//もし失敗していたらエラー出力
			if(model == null)
			{
				Debug.LogError("PrefabModel load fail : " + file_name + "\n");
			}
			return model;
		}
	}
}
