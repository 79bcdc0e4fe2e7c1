/*
 * Table row for a character entry grouped by a type string, plus static collections built from all
 * rows. MapData reads the type and character strings, their name and description text ids, and two
 * say-something text ids, each paired with an AudioId. ProcessingData groups the loaded rows by
 * Type and flattens the groups into GodFriendsTemplates as TemplateIds. Each group is padded with
 * -1 to whole lines of MaxPerLine, and the index where each group starts is recorded.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using System.Linq;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateGodFriends : TableTemplateBase
    {
        public    string   Type;
        public    int      TypeNameId;
        public    string   RenWu;
        public    int      RenWuNameId;
        public    int      RenWuDescId;
        /// <summary>
        /// Both arrays have MaxSayCount slots, which the loop in MapData fills in pairs.
        /// </summary>
        public    int[]    SaySomemthingId    = new int[MaxSayCount];
        public    AudioId[] SaySomemthingAudionId = new AudioId[MaxSayCount];

        private const int MaxSayCount = 2;
        private const int MaxPerLine = 3;

        /// <summary>
        /// Flat sequence of TemplateIds, group after group, where -1 marks an empty padding slot.
        /// </summary>
        public static readonly List<int> GodFriendsTemplates = new List<int>();
        public static readonly Dictionary<string, List<TableTemplateGodFriends>> GodFriendsDic      = new Dictionary<string, List<TableTemplateGodFriends>>();
        /// <summary>
        /// The value is the index in GodFriendsTemplates of the first entry in that type's group.
        /// </summary>
        public static readonly Dictionary<string, int>                           GodFriendsTypeShowTitleIndexDic = new Dictionary<string, int>(); // 需要显示 title 字的 index
        
        public string TypeName
        {
            get
            {
                return LanguageManager.ToContent( TypeNameId );
            }
        }

        public string RenWuName
        {
            get
            {
                return LanguageManager.ToContent( RenWuNameId );
            }
        }

        public string RenWuDesc
        {
            get
            {
                return LanguageManager.ToContent( RenWuDescId ); 
            }
        }

        public TableTemplateGodFriends( int lineIndex )
            : base( lineIndex )
        {
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.Parse( LineIndex, ref Type );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref TypeNameId );
            s.Parse( LineIndex, ref RenWu );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref RenWuNameId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref RenWuDescId);
            // Each pass skips one column, then reads a text id and its AudioId. With MaxSayCount
            // at 2, the loop consumes six columns.
            for( int i = 0; i < MaxSayCount ; i ++ )
            {
                s.SkipField( LineIndex );
                s.Parse( LineIndex, ref SaySomemthingId[i] );
                s.Parse( LineIndex, ref SaySomemthingAudionId[i], TypeUtils.GetEnumInvalid<AudioId>());
            }
        }

        public override void PostImportData()
        {
        }

        public static void ProcessingData()
        {
            // All three collections are cleared so that running this again rebuilds them instead
            // of appending to old results.
            GodFriendsDic.Clear();
            GodFriendsTemplates.Clear();
            GodFriendsTypeShowTitleIndexDic.Clear();

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateGodFriends>( delegate( TableTemplateGodFriends template )
            {
                if( ! GodFriendsDic.ContainsKey( template.Type ) )
                {
                    GodFriendsDic.Add(template.Type, new List<TableTemplateGodFriends>());
                }

                GodFriendsDic[template.Type].Add( template );
            });
            
            // 枚举 Type 相同的
            foreach( var varDic in GodFriendsDic )
            {
                if( ! GodFriendsTypeShowTitleIndexDic.ContainsKey( varDic.Key ) )
                {
                    // Recorded before the group's ids are added, so it points at the group's first
                    // slot. For example, if earlier groups filled indices 0 to 5, this group
                    // starts at 6.
                    GodFriendsTypeShowTitleIndexDic.Add( varDic.Key, GodFriendsTemplates.Count );
                }

                var list = varDic.Value;
                foreach( var template in list )
                {
                    GodFriendsTemplates.Add( template.TemplateId );
                }

                // Pads the group to a multiple of MaxPerLine. With 4 rows, remain is 3 - 1 = 2,
                // giving 6 slots. With 3 rows, remain is 3, which the check below rejects, so no
                // padding is added. Groups are never empty, because a list is created only when a
                // row is added to it.
                int remain = MaxPerLine - ( list.Count % MaxPerLine );
                if( remain < MaxPerLine )
                {
                    for( int i = 0; i < remain; i ++ )
                    {
                        GodFriendsTemplates.Add( -1 );
                    }
                }
            }
        }
    }
}
