/*
 * Shows the tips popup as a scrolling list. Once the panel is shown, InitAfterShow calls Init,
 * which passes the static IdiomDianGuList and this view into the nested scroll view. The scroll
 * view keeps both, builds its wrap content and reports the list length as its element count. For
 * each element object it is asked to fill, it gets an IdiomDianGuElementView on that object and
 * refreshes it with the matching template and this view.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//项目命名空间
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Idiom
{
/// <summary>
/// 【编译符号】Var_IdiomDianGuUIMediator
/// 【Mediator类名】IdiomDianGuUIMediator
/// 【View类名】IdiomDianGuUIView
/// 【UI名称】Game.Idiom.IdiomDianGuUIView
/// 【UI描述】考考技巧点击弹窗
/// </summary>
public class IdiomDianGuUIView : IdiomBaseUIView
{
    /// <summary>
    /// 退出
    /// </summary>
    [AutoUIInject("Panel/Cancel")]
    public EventTriggerListener Quit;

    /// <summary>
    /// 滚动试图
    /// </summary>
    [AutoUIInject("Panel/ScrollView")]
    public IdiomDianGuScrollView ScrollView;

    /// <summary>
    /// 界面打开后进行初始化
    /// 通过倒叙调用，调用顺序为：Fix¬InitAfterShow¬InitBeforeShow
    /// 【注意：在此代码块中请不要更改本对象binding的gameObject的层级排序！】
    /// </summary>
    protected override void InitAfterShow()
    {
        base.InitAfterShow();
        
        Init();
    }

    public void Init()
    {
        //1.Show All Template
        ScrollView.Init(TableTemplateDianGuWord.IdiomDianGuList, this);
    }

    //----↓↓↓---IdiomDianGuScrollView---↓↓↓---------------------------------------------------
    /// <summary>
    /// 滚动试图
    /// </summary>
    public class IdiomDianGuScrollView : UIScrollElementView
    {
        private List<TableTemplateDianGuWord> _templates;
        private IdiomDianGuUIView _view;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="elementViewTransform">元素的模板预制体的Transform引用</param>
        /// <param name="onClickDelegate">元素的模板预制体的鼠标点击事件回调</param>
        public IdiomDianGuScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) :
            base(elementViewTransform, onClickDelegate)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="templates">数据模板列表</param>
        /// <param name="view">UI视图对象</param>
        public void Init(List<TableTemplateDianGuWord> templates, IdiomDianGuUIView view)
        {
            // The list and view must be stored before InitUIWrapContent runs, because ElementCount
            // and OnInitializeElement read them and ElementCount dereferences _templates.
            _templates = templates;
            _view = view;
            InitUIWrapContent(null,false);
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.IdiomDianGuElementViewResourcePath;
        }

        public override int ElementCount()
        {
            return _templates.Count;
        }
        public override void OnInitializeElement(GameObject go, int elementIndex)
        {
            // Skips a missing object or an index outside 0 to Count-1, so with a list of 5 an
            // index of 5 or -1 returns without touching any element.
            if (null == go || elementIndex < 0 || elementIndex >= ElementCount())
            {
                return;
            }
            go.TouchAutoInjectUI<IdiomDianGuElementView>()
                .Refresh(_templates[elementIndex],_view);
        }
    }
    //----↑↑↑---IdiomDianGuScrollView---↑↑↑---------------------------------------------------
}
}
