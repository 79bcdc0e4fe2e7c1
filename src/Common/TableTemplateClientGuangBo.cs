/*
 * Table row for client broadcast settings, plus a static index of all rows. MapData skips one
 * column and reads the text id, channel, priority, client flag, time strings and control flag.
 * InitData walks every loaded row, keys it by TemplateId cast to ClientGuangBoType, and registers
 * the rows on the Default channel with GuangBoModel. ClearData empties the index, and IsInitedData
 * only tests whether the index holds anything.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using com.bribevex.Context.Game.GuangBo;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateClientGuangbo : TableTemplateBase
    {
        public int                  ContentId;
        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
        public int                  Priority;
        public bool                 IsClientGuangBo;
        public string[]            GuangBoTimes;
        public  bool                 IsCanControl;
        public  string Content
        {
            get
            {
                // Looked up from ContentId on every read, and nothing is cached here.
                return LanguageManager.ToContent( ContentId );
            }
        }

        public static readonly Dictionary< GuangBoDefine.ClientGuangBoType, TableTemplateClientGuangbo> sClientGuangBoDic = new Dictionary<GuangBoDefine.ClientGuangBoType, TableTemplateClientGuangbo>();

        public static bool IsInitedData
        {
            get
            {
                // A table with no rows leaves the dictionary empty, so this stays false even after
                // InitData has run.
                return sClientGuangBoDic.Count > 0;
            }
        }

        public TableTemplateClientGuangbo( int lineIndex )
            : base( lineIndex )
        {
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref ContentId );
            s.Parse( LineIndex, ref GuangBoChannelType, TypeUtils.GetEnumInvalid<GuangBoDefine.GuangBoChannelType>() );
            s.Parse( LineIndex, ref Priority);
            s.Parse( LineIndex, ref IsClientGuangBo );
            s.Parse( LineIndex, ref GuangBoTimes );
            s.Parse( LineIndex, ref IsCanControl ); 
        }

        public override void PostImportData()
        {
        }
        

        public static void InitData()
        {
            // Clearing first lets InitData run again without Dictionary.Add throwing on keys from
            // an earlier run. Two rows with the same TemplateId still throw.
            sClientGuangBoDic.Clear();

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateClientGuangbo>( delegate( TableTemplateClientGuangbo tableRow )
            {
                sClientGuangBoDic.Add( (GuangBoDefine.ClientGuangBoType)tableRow.TemplateId, tableRow);
                if( tableRow.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.Default )
                {
                    // Only default-channel rows get a GuangBoInfo here. Rows on other channels are
                    // held only in sClientGuangBoDic.
                    Singleton<GuangBoModel>.Instance.DefaultChannelGuangBoInfos.Add(new GuangBoInfo(true, (GuangBoDefine.ClientGuangBoType)tableRow.TemplateId, tableRow.IsCanControl));
                }
            });
        }

        public static void ClearData()
        {
            sClientGuangBoDic.Clear();
        }
    }
}
