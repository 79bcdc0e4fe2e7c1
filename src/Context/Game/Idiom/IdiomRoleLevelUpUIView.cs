/*
 * Builds the level list for one IdiomYangChengType, taken from the first show parameter. The rows
 * of TableTemplateRole.RoleTemplates for that type are copied, sorted by Level and compared with
 * the current level held by the model. Refresh writes the title, the current row's texts and a
 * hint about the next row. It then fills one pooled IdiomRoleLevelUpElementView per row, loading a
 * prefab only when the pool is short. Each element opens the info panel for its own row when
 * tapped.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Role or home levels (param 0 is the IdiomYangChengType): every level of that type in the
    /// role table with the level that opens it, the current one marked, and what the next
    /// level-up needs. Tapping a level opens its info.
    /// </summary>
    public class IdiomRoleLevelUpUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/Title/Value")]
        public Text Title;
        [AutoUIInject("Panel/Current/Name")]
        public Text CurrentName;
        [AutoUIInject("Panel/Current/Desc")]
        public Text CurrentDesc;
        [AutoUIInject("Panel/Hint")]
        public Text Hint;
        [AutoUIInject("Panel/ScrollView/Viewport/Content")]
        public RectTransform Content;
        /// <summary>
        /// Pool of row elements in creation order; entries are hidden, not removed, when the list
        /// shrinks, so a later Refresh reuses them.
        /// </summary>
        public List<IdiomRoleLevelUpElementView> IdiomRoleLevelUpElementViews = new List<IdiomRoleLevelUpElementView>();
        public IdiomYangChengType Type;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Without a first parameter the list shows PLAYER rows.
            Type = ShowParams.GetParam(0, IdiomYangChengType.PLAYER);
            Refresh();
        }

        public int CurrentLevel
        {
            get
            {
                // HOME reads the model's HomeLevel; every other type, TANKE_CARD included, reads
                // RoleLevel.
                return Type == IdiomYangChengType.HOME ? Model.HomeLevel : Model.RoleLevel;
            }
        }

        public void Refresh()
        {
            // Rows are copied into a fresh list before sorting, so the shared table list keeps its
            // order; a type missing from the table gives an empty list, which hides every pooled
            // element.
            List<TableTemplateRole> roles = new List<TableTemplateRole>();
            if (TableTemplateRole.RoleTemplates.ContainsKey(Type))
            {
                roles.AddRange(TableTemplateRole.RoleTemplates[Type]);
            }
            roles.Sort((a, b) => a.Level.CompareTo(b.Level));

            int level = CurrentLevel;
            // The three TextDictType arrays are read by (int)Type and hold one entry each for 0, 1
            // and 2.
            LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(_titleTextDictTypes[(int)Type]));
            // If no row has the current level, the name and description are set empty.
            TableTemplateRole currentRole = roles.Find(role => role.Level == level);
            LanguageManager.SetText(CurrentName, currentRole != null ? currentRole.Name : string.Empty);
            LanguageManager.SetText(CurrentDesc, currentRole != null ? currentRole.Desc : string.Empty);

            // The next level opens once the player has passed its FinishLevel; the promote itself
            // is done on the home screen.
            TableTemplateRole nextRole = roles.Find(role => role.Level == level + 1);
            GameObjectHelper.SetActiveSilent(Hint.gameObject, nextRole != null);
            if (nextRole != null)
            {
                // Example: with nextRole.FinishLevel 10, a Model.Level of 11 shows the can-promote
                // text, while a Model.Level of 7 shows the not-enough text with 10 - 7 + 1 = 4. At
                // exactly 10 the count is 1.
                LanguageManager.SetText(Hint, Model.Level > nextRole.FinishLevel
                    ? ManagerMediator.TextDict.GetString(_canTextDictTypes[(int)Type])
                    : ManagerMediator.TextDict.GetString(_noEnoughTextDictTypes[(int)Type], nextRole.FinishLevel - Model.Level + 1));
            }

            for (int i = 0; i < roles.Count; i++)
            {
                TableTemplateRole role = roles[i];
                // A row past the pool size gets a newly loaded prefab; the element joins the pool
                // and is initialized only in the load callback, and a failed load leaves that row
                // without an element.
                if (i >= IdiomRoleLevelUpElementViews.Count)
                {
                    RInstancePrefabLoader.Load(PathUtils.IdiomRoleLevelUpElementViewResourcePath, true, Content.transform, (ok, go) =>
                    {
                        if (!ok)
                        {
                            return;
                        }
                        IdiomRoleLevelUpElementView elementView = ((GameObject) go).TouchAutoInjectUI<IdiomRoleLevelUpElementView>();
                        IdiomRoleLevelUpElementViews.Add(elementView);
                        // The callback uses the role and level of this iteration, since role is
                        // declared inside the loop body.
                        elementView.Init(Type, role, level);
                        Content.SortChildrenPositionVertically();
                    }, false);
                }
                else
                {
                    // Reused elements are re-initialized with the current level and shown again,
                    // because an earlier shorter list may have hidden them.
                    IdiomRoleLevelUpElementViews[i].Init(Type, role, level);
                    GameObjectHelper.SetActiveSilent(IdiomRoleLevelUpElementViews[i].gameObject, true);
                }
            }

            for (int i = roles.Count; i < IdiomRoleLevelUpElementViews.Count; i++)
            {
                GameObjectHelper.SetActiveSilent(IdiomRoleLevelUpElementViews[i].gameObject, false);
            }
            Content.SortChildrenPositionVertically();
        }

        /// <summary>
        /// Indexed by (int)IdiomYangChengType.
        /// </summary>
        private static TextDictType[] _titleTextDictTypes = new TextDictType[]
        {
            TextDictType.XiuWei,
            TextDictType.XianJing,
            TextDictType.XunXian,
        };

        private static TextDictType[] _canTextDictTypes = new TextDictType[]
        {
            TextDictType.BackHomeCanTiShengXiuWei,
            TextDictType.BackHomeCanTiShengJingJie,
            TextDictType.BackHomeCanXunXian,
        };

        /// <summary>
        /// Formatted with the number of levels still needed, computed in Refresh; indexed like
        /// _titleTextDictTypes.
        /// </summary>
        private static TextDictType[] _noEnoughTextDictTypes = new TextDictType[]
        {
            TextDictType.NoEnoughTiShengXiuWei,
            TextDictType.NoEnoughTiShengJingJie,
            TextDictType.NoEnoughXunXian,
        };

        /// <summary>
        /// One level of the list: icon, name, the level that opens it, and whether it is the
        /// current level or still locked.
        /// </summary>
        public class IdiomRoleLevelUpElementView : AutoInjectUI
        {
            [AutoUIInject(true)]
            public EventTriggerListener Click;
            [AutoUIInject("Icon")]
            public Image Icon;
            [AutoUIInject("Name")]
            public Text Name;
            [AutoUIInject("Level")]
            public Text Level;
            [AutoUIInject("Current")]
            public GameObject Current;
            [AutoUIInject("Lock")]
            public GameObject Lock;
            /// <summary>
            /// Row shown by this element, set by Init and read on click.
            /// </summary>
            public TableTemplateRole Role;

            protected override void OnRegister()
            {
                base.OnRegister();
                // Clicks are ignored until Init has given the element a row; after that a click
                // plays the button sound and opens the info panel with this row as its first show
                // parameter.
                ViewEventTriggerActions.Add(Click, () =>
                {
                    if (Role == null)
                    {
                        return;
                    }
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.IdiomRoleInfo,
                        ShowParams = new object[] { Role }
                    });
                });
            }

            /// <summary>
            /// HOME rows use the home icon and every other type uses the player head, both chosen
            /// by the row's Level.
            /// </summary>
            public void Init(IdiomYangChengType type, TableTemplateRole role, int currentLevel)
            {
                Role = role;
                if (type == IdiomYangChengType.HOME)
                {
                    Singleton<IdiomModel>.Instance.SetYangChengIcon(Icon, "Home", "Home", role.Level);
                }
                else
                {
                    Singleton<IdiomModel>.Instance.SetYangChengIcon(Icon, "Player", "Head", role.Level);
                }
                LanguageManager.SetText(Name, role.Name);
                GameObjectHelper.SetActiveSilent(Level.gameObject, role.FinishLevel > 0);
                LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.LevelCount, role.FinishLevel));
                // Example with currentLevel 3: the level 3 row shows the current mark, rows 4 and
                // up show the lock, and rows 1 and 2 show neither.
                GameObjectHelper.SetActiveSilent(Current, role.Level == currentLevel);
                GameObjectHelper.SetActiveSilent(Lock, role.Level > currentLevel);
            }
        }
    }
}
