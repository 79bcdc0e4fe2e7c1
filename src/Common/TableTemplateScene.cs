/*
 * Table row for a scene. MapData reads the scene name, the config resource path, the scene type,
 * the day type and the normal and special BGM audio ids. It then skips a note column and reads the
 * big and small entrance animation paths. The name serves as both EnumString and Comment, and the
 * static GetFirstCombatScene scans the loaded rows for the first combat scene.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateScene : TableTemplateBase, ITableTemplateEnum
    {
        public    string    SceneName;
        public    string    SceneConfigResourcePath;
        public    SceneType SceneType;
        public DayType       DayType;
        public AudioId  NormalBgmAudioId;
        public AudioId  SpecialBgmAudioId;
        public string BigEntranceAnimationPath;
        public string SmallEntranceAnimationPath;

        public TableTemplateScene( int lineIndex )
            : base( lineIndex )
        {
        }
        
        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.Parse( LineIndex, ref SceneName );
            s.Parse( LineIndex, ref SceneConfigResourcePath);
            s.Parse( LineIndex, ref this.SceneType, TypeUtils.GetEnumInvalid<SceneType>());
            s.Parse( LineIndex, ref this.DayType, TypeUtils.GetEnumInvalid<DayType>());
            s.Parse( LineIndex, ref NormalBgmAudioId ,TypeUtils.GetEnumInvalid<AudioId>());
            s.Parse( LineIndex, ref SpecialBgmAudioId, TypeUtils.GetEnumInvalid<AudioId>());
            // The note column sits between the BGM ids and the entrance paths. Dropping the skip
            // would read the note into BigEntranceAnimationPath.
            s.SkipField( LineIndex ); // 备注字段
            s.Parse( LineIndex, ref BigEntranceAnimationPath );
            s.Parse( LineIndex, ref SmallEntranceAnimationPath );
        }
        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return SceneName;
            }
        }

        public string Comment
        {
            get
            {
                return SceneName;
            }
        }
        #endregion

        #region static methods

        public static SceneId GetFirstCombatScene()
        {
            SceneId sceneId = TypeUtils.GetEnumInvalid<SceneId>();
            TableTemplateScene tmp;
            for( int i = 0, count = ManagerMediator.DataManager.GetTableRowCount<TableTemplateScene>(); i < count; i++ )
            {
                tmp = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateScene>(i);
                if( tmp.SceneType == SceneType.Combat )
                {
                    return (SceneId)tmp.TemplateId;
                }
            }
            return sceneId;
        }
        
        #endregion
    }
}
