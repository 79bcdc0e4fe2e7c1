/*
 * Mediates the scene loading view. It subscribes OnClick to the view's click signal while
 * registered and drops that subscription on removal.
 */
namespace com.bribevex.Context.Game.Scene
{
    public class SceneLoadingUIMediator : SceneBaseUIMediator
    {
        public SceneLoadingUIMediator()
        {
        }

        /// <summary>
        /// 通过它注入的View对这个UI是陌生的 也就是没有在抽象类或者接口定义的属性或方法
        /// 其他的也一样(有些是没有用到 更多的的是虽然用到了 但限制在抽象类或者接口中 需要强制类型转换)
        /// 不管哪个类实现 MediatorBase 都可以使用它定义的属性和方法
        /// </summary>
        [Inject]
        public SceneLoadingUIView View { set; get; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Removed after base.OnRemove. This mirrors OnRegister, where the listener is added
            // before the base call.
            View.OnClickSignal.RemoveListener(OnClick);

            // Clears the trigger actions so none are kept once the mediator is removed.
            ViewEventTriggerActions = null;
        }
    }
}
