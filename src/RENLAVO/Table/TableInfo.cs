/*
 * Fills the public fields of a table row from one line's columns by reflection, so each row class
 * only declares fields and calls this base constructor. Columns are consumed left to right by a
 * running index. Each field's current value decides which parser it uses, and array or IParsable
 * fields can consume several columns.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace RENLAVO.Table
{
	/// <summary>
	/// tb_file Type에는 항상 생성자가 있어야 합니다.
	/// </summary>
	public abstract class TableInfo
	{
		public TableInfo(){}
		/// <summary>
		/// 테이블 정보를 읽어들입니다.
		/// </summary>
		/// <param name="text">Text.</param>
		public TableInfo( string[] text )
		{
			var i = 0;
			// Derived field initializers run before this base constructor body, so GetValue sees
			// their values. A field whose value is still null, such as an uninitialized string or
			// array, matches no branch and stays unset, but its column is still consumed.
			foreach( var fieldInfo in this.GetType().GetFields() )
			{
				// Stops once the columns run out, so any remaining fields keep their defaults.
				if( i >= text.Length ) break;
				// An empty column skips its field and leaves that field's default value in place.
				if( string.IsNullOrEmpty(text[i]) ) {
					++i;
					continue;
				}
				
				var obj = fieldInfo.GetValue( this );
				if( obj is int )
					fieldInfo.SetValue(this, int.Parse( text[i] ));
				else if( obj is string )
					fieldInfo.SetValue( this, text[i] );
				else if( obj is float )
					fieldInfo.SetValue( this, float.Parse( text[i], CultureInfo.InvariantCulture ) );
				else if( obj is bool )
					fieldInfo.SetValue( this, int.Parse(text[i]) == 0?false:true );
				else if( obj is HeroClassType)
					fieldInfo.SetValue( this, (HeroClassType)Enum.Parse( typeof(HeroClassType), text[i]));
				else if( obj is ItemCategoryType)
					fieldInfo.SetValue( this, (ItemCategoryType)Enum.Parse( typeof(ItemCategoryType), text[i]));
				else if( obj is HeroGender )
					fieldInfo.SetValue( this, (HeroGender)Enum.Parse( typeof(HeroGender), text[i]));
				else if( obj is QuestType )
					fieldInfo.SetValue( this, (QuestType)Enum.Parse( typeof(QuestType), text[i]));
				else if( obj is int[] ) {
					// An int[] of length 3 starting at column 4 reads columns 4, 5 and 6. Here i
					// moves to 6, and the loop's end moves it to 7.
					var arr = obj as int[];
					for(int j = 0 ; j < arr.Length ; ++j)
						arr[j] = int.Parse( text[i+j] );
					i += arr.Length-1;
				}
				else if( obj is float[] )
				{
					var arr = obj as float[];
					for(int j = 0 ; j < arr.Length ; ++j)
						arr[j] = float.Parse( text[i+j], CultureInfo.InvariantCulture );
					i += arr.Length-1;
				}
				else if( obj is bool[] )
				{
					// A single bool field treats any nonzero integer as true, but array elements
					// need bool.Parse text such as True or False.
					var arr = obj as bool[];
					for( int j = 0 ; j < arr.Length; ++j)
						arr[j] = bool.Parse( text[i+j] );
					i += arr.Length-1;
				}

				else if( obj is string[] )
				{
					var arr = obj as string[];
					for( int j = 0 ; j < arr.Length; ++j)
						arr[j] = text[i+j];
					i += arr.Length-1;
				}
				
				else if( obj is IParsable )
				{
					// The IParsable receives every remaining column and returns how many it used.
					// A DDString returns 1, so it takes exactly one column.
					var objTemp = new string[text.Length-i];
					Array.Copy(text, i, objTemp, 0, objTemp.Length);
					int size = (obj as IParsable).Parse(objTemp);
					i += size-1;
				}
				
				else if( obj is IParsable[] )
				{
					var arr = obj as IParsable[];
					for(int j = 0 ; j < arr.Length ; ++j)
					{
						var objTemp = new string[text.Length-(i+j)];
						Array.Copy(text, i+j, objTemp, 0, objTemp.Length);
						int size = arr[j].Parse(objTemp);
						i += size-1;
					}
					i += arr.Length-1;
				}
				
				i++;
			}	
		}
	}
}
