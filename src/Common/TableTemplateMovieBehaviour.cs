/*
 * Table row describing a movie behaviour. MapData reads, in column order, its name and note, a
 * special type, a terrain expansion count, a random-terrain flag, the forest and blindage leave
 * flags, a combat stand point type, two UI show ids, a head sprite id and a rigidbody flag. The
 * enum interface reports the name as EnumString and the note as Comment.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using static com.bribevex.SDK.SceneSubConfig;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateMovieBehaviour : TableTemplateBase, ITableTemplateEnum
    {
        /// <summary> 特殊的 Behaviour
        /// </summary>
        public enum MovieBehaviourSpecialType
        {
            Death,
            Entrance,
        }

        public    string                  MovieBehaviourName;
        public    string                  Note;
        public    MovieBehaviourSpecialType SpecialType;
        public    int                     ExtendedTerrainCount; //扩地形数量
        public    bool                    IsRandomTerrain;        // 随机地形 多个后端会根据这个位来进行随机
        public    bool                    IsLeaveForest;         //是否离开森林
        public    bool                    IsLeaveBlindage;       //是否离开泥土堡
        /// <summary>
        /// CombatPointType comes from SceneSubConfig through the static using above.
        /// </summary>
        public    CombatPointType         StandCombatPointType;   // 站位类型
        public    int                     TankUIShowId;
        public    int                     NonTankUIShowId;
        /// <summary>
        /// 神像头象资源
        /// </summary>
        public    string                  TankHeadShowSpriteId;
        public    bool                    IsUseRigidbody; // 是否使用物理刚体
    
        public TableTemplateMovieBehaviour( int lineIndex )
            : base( lineIndex )
        {
        }
        
        /// <summary>
        /// Each Parse consumes the next column, so the order of these calls must match the table's
        /// column layout. This row has no skipped columns.
        /// </summary>
        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.Parse( LineIndex, ref MovieBehaviourName );
            s.Parse( LineIndex, ref Note );
            // Enum fields are parsed with TypeUtils' invalid value for their type passed alongside
            // the reference, as StandCombatPointType is below.
            s.Parse( LineIndex, ref SpecialType, TypeUtils.GetEnumInvalid<MovieBehaviourSpecialType>() );
            s.Parse( LineIndex, ref ExtendedTerrainCount );
            s.Parse( LineIndex, ref IsRandomTerrain );
            s.Parse( LineIndex, ref IsLeaveForest );
            s.Parse( LineIndex, ref IsLeaveBlindage );
            s.Parse( LineIndex, ref StandCombatPointType, TypeUtils.GetEnumInvalid<CombatPointType>() );
            s.Parse( LineIndex, ref TankUIShowId );
            s.Parse( LineIndex, ref NonTankUIShowId );
            s.Parse( LineIndex, ref TankHeadShowSpriteId );
            s.Parse( LineIndex, ref IsUseRigidbody );
        }

        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return MovieBehaviourName;
            }
        }

        public string Comment
        {
            get
            {
                return Note;
            }
        }
        #endregion
    }
}
