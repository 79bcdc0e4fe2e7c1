/*
 * Fills the public instance fields of a UI object that carry AutoUIInjectAttribute by finding
 * nodes under the object's Transform and storing the matching GameObject, Sprite, component or
 * nested view object in each field. The public entry point times the whole pass with the
 * monitoring stopwatch and passes the root's OnClick down as the one click delegate for the entire
 * tree. Each single field is resolved by the first path from its attribute or, failing that, by
 * the field's own name, while an array field takes one path per element. Nested IUIElementView
 * fields are constructed, injected recursively from their own node, and then given an OnRegister
 * call.
 */
using System;
using System.Reflection;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace com.bribevex.Common
{
    /// <summary>
    ///     将UI相关的组件自动注入到UI类中
    /// </summary>
    public class AutoUIInjectFactory : Singleton<AutoUIInjectFactory>
    {
        /// <summary>
        ///     元素UI类，自动调用注册方法
        /// </summary>
        private const string RegisterMethodName = "OnRegister";

        public void GetUIInject(IAutoInjectUI autoInjectUI)
        {
            // StartWatch and StopWatch bracket the call, so the measured span includes the nested
            // element-view injections, which run recursively inside it.
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.Monitoring);
            // The root's OnClick becomes the delegate for every EventTriggerListener found
            // anywhere in this tree, nested element views included.
            GetUIInject(autoInjectUI.Transform, autoInjectUI, autoInjectUI.OnClick);
            Singleton<LogManager>.Instance.StopWatch(LogManager.StopWatchType.Monitoring);
        }

        /// <summary>
        ///     通过变量名自动Find节点注入组件
        /// </summary>
        /// <param name="uiTransform"></param>
        /// <param name="uiClassObject"></param>
        /// <param name="onClickDelegate"></param>
        private void GetUIInject(Transform uiTransform, object uiClassObject,
            EventTriggerListener.PointerDelegate onClickDelegate)
        {
            // Only public instance fields are scanned, so private or static fields and properties
            // are never injected, even when they carry the attribute.
            FieldInfo[] filedInfos = uiClassObject.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo filedInfo in filedInfos)
            {
                if (!filedInfo.IsDefined(typeof(AutoUIInjectAttribute), true))
                    continue;
                AutoUIInjectAttribute[] attributes =
                    filedInfo.GetCustomAttributes(typeof(AutoUIInjectAttribute), true) as AutoUIInjectAttribute[];
                // Only the first attribute instance is used, and a null or empty result skips the
                // field.
                if (attributes == null || attributes.Length <= 0 || attributes[0] == null)
                    continue;
                if (filedInfo.FieldType.IsArray)
                {
                    // Array fields ignore IsSelf, and the array gets exactly as many elements as
                    // the attribute has paths.
                    SetArrayFiledWithNames(filedInfo, uiTransform, uiClassObject, attributes[0].Paths, onClickDelegate);
                }
                else
                {
                    // With the path "Top/BtnClose" the lookup is "Top/BtnClose". With no paths, or
                    // an empty first path, a field named btnClose looks up "btnClose". Any later
                    // paths are not read for a single field.
                    string path = attributes[0].Paths != null && attributes[0].Paths.Length > 0 &&
                                  !string.IsNullOrEmpty(attributes[0].Paths[0])
                        ? attributes[0].Paths[0]
                        : filedInfo.Name;
                    SetFiledWithName(filedInfo, uiTransform, uiClassObject, attributes[0].IsSelf, path, onClickDelegate);
                }
            }
        }

        /// <summary>
        ///     绑定单个字段
        /// </summary>
        /// <param name="field"></param>
        /// <param name="transform"></param>
        /// <param name="filedObject"></param>
        /// <param name="isSelf"></param>
        /// <param name="name"></param>
        /// <param name="onClickDelegate"></param>
        private void SetFiledWithName(FieldInfo field, Transform transform, object filedObject,
            bool isSelf,
            string name,
            EventTriggerListener.PointerDelegate onClickDelegate)
        {
            // With isSelf set, the node is the root Transform itself and name is not used.
            // Otherwise name is a path relative to the root, resolved by Transform.Find.
            Transform t = isSelf ? transform : transform.Find(name);
            if (null == t)
            {
                // When the node is missing, the field keeps its current value and the log shows
                // the root name and the attempted path.
                LogManager.LogError("字段名 ", field.Name, " 该UI部件没有标注特性,在节点", transform.name, "下没有找到该UI部件,路径", transform.name, "/",
                    name);
                return;
            }

            // This test runs first, so a type assignable to AutoInjectUI goes through
            // TouchAutoInjectUI even if a later branch would also match it.
            if (typeof(AutoInjectUI).IsAssignableFrom(field.FieldType))
            {
                //如果是继承自AutoInjectUI的类  将会自动生成AutoInjectUI
                field.SetValue(filedObject, AutoInjectUI.TouchAutoInjectUI(t.gameObject, field.FieldType));
            }
            else if (field.FieldType.IsSubclassOf(typeof(MonoBehaviour)) || field.FieldType.IsSubclassOf(typeof(Object))
            )
            {
                // The Object test already covers MonoBehaviour subclasses. Because IsSubclassOf
                // excludes the type itself, a field declared exactly as UnityEngine.Object does
                // not match here.
                field.SetValue(filedObject, GetAutoInjectObject(field.FieldType, t, onClickDelegate));
            }
            else if (typeof(IUIElementView).IsAssignableFrom(field.FieldType))
            {
                // The view is built by ReflectionUtils.New with the node and the click delegate as
                // arguments. It is stored in the field before AutoInjectElementViewClass fills its
                // own fields and calls OnRegister.
                object subObj = ReflectionUtils.New(field.FieldType, new object[] {t, onClickDelegate});
                field.SetValue(filedObject, subObj);
                AutoInjectElementViewClass(t, subObj, onClickDelegate);
            }
            else
            {
                LogManager.LogError(filedObject, ".", field.Name, "自动注入的变量必须是继承MonoBehaviour或者Object或者IUIElementView");
            }
        }

        /// <summary>
        ///     给数组绑定组件
        /// </summary>
        /// <param name="field">要绑定的字段</param>
        /// <param name="transform">该UI的根节点</param>
        /// <param name="filedObject">该字段所依附的活对象</param>
        /// <param name="onClickDelegate">事件UI的点击回调， 事件回调将由该方法写入</param>
        /// <param name="names">names经过路径拼接后将查找相应的节点</param>
        private void SetArrayFiledWithNames(FieldInfo field, Transform transform, object filedObject, string[] names,
            EventTriggerListener.PointerDelegate onClickDelegate)
        {
            // An empty names array leaves the field unchanged.
            if (null == field || names.Length <= 0) return;
            Type elementType = field.FieldType.GetElementType();
            Array array = Array.CreateInstance(elementType, names.Length);
            // The array is assigned before it is filled. If a node is missing, the field still
            // holds the array, with that slot and every later one left at its default.
            field.SetValue(filedObject, array);
            //给数组中的值赋值
            for (int i = 0; i < array.Length; i++)
            {
                // Each path is relative to the root Transform.
                Transform t = transform.Find(names[i]);
                if (null == t)
                {
                    LogManager.LogError("字段名 ", field.Name, " 该UI部件没有标注特性,在节点", transform.name, "下没有找到该UI部件,路径", transform.name,
                        "/", names[i]);
                    return;
                }

                if (typeof(AutoInjectUI).IsAssignableFrom(elementType))
                {
                    //如果是继承自AutoInjectUI的类  将会自动生成AutoInjectUI
                    array.SetValue(AutoInjectUI.TouchAutoInjectUI(t.gameObject, elementType), i);
                }
                else if (elementType.IsSubclassOf(typeof(MonoBehaviour)) || elementType.IsSubclassOf(typeof(Object))
                )
                {
                    array.SetValue(GetAutoInjectObject(elementType, t, onClickDelegate), i);
                }
                else if (typeof(IUIElementView).IsAssignableFrom(elementType))
                {
                    object subObj = ReflectionUtils.New(elementType, new object[] {t, onClickDelegate});
                    array.SetValue(subObj, i);
                    AutoInjectElementViewClass(t, subObj, onClickDelegate);
                }
                else
                {
                    LogManager.LogError(filedObject, ".", field.Name, "自动注入的变量必须是继承MonoBehaviour或者Object或者IUIElementView");
                }
            }
        }

        /// <summary>
        ///     给节点添加组件
        /// </summary>
        /// <param name="fieldType"></param>
        /// <param name="transform"></param>
        /// <param name="onClickDelegate"></param>
        /// <returns></returns>
        private object GetAutoInjectObject(Type fieldType, Transform transform,
            EventTriggerListener.PointerDelegate onClickDelegate)
        {
            //如果该组件是gameObject或者为Sprite
            if (typeof(GameObject) == fieldType)
                return transform.gameObject;
            // A Sprite is read from the node's existing components and is never added as a
            // component.
            if (typeof(Sprite) == fieldType)
                return GetNodeSprite(transform);
            if (typeof(EventTriggerListener) == fieldType)
            {
                EventTriggerListener eventTriggerListener =
                    GameObjectHelper.TouchComponent<EventTriggerListener>(transform.gameObject);
                // Because += adds one subscription per injection, injecting the same node twice
                // makes the delegate run twice per click.
                eventTriggerListener.OnClickDelegate += onClickDelegate;
                return eventTriggerListener;
            }

            // Every other Object type is obtained through GameObjectHelper.TouchComponent on the
            // node's GameObject.
            return GameObjectHelper.TouchComponent(transform.gameObject, fieldType);
        }

        /// <summary>
        ///     取节点上Image或SpriteRenderer的Sprite
        /// </summary>
        private Sprite GetNodeSprite(Transform transform)
        {
            // Image is checked before SpriteRenderer, and the result is null when the node has
            // neither.
            UnityEngine.UI.Image image = transform.GetComponent<UnityEngine.UI.Image>();
            if (null != image)
                return image.sprite;
            SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
            return null != spriteRenderer ? spriteRenderer.sprite : null;
        }

        /// <summary>
        ///     自动注入ElementViewClass通知其自动注册
        /// </summary>
        /// <param name="elementUITransform"></param>
        /// <param name="subObj"></param>
        /// <param name="onClickDelegate"></param>
        private void AutoInjectElementViewClass(Transform elementUITransform, object subObj,
            EventTriggerListener.PointerDelegate onClickDelegate)
        {
            // The fields are injected before OnRegister is invoked, so OnRegister can use them.
            // GetMethod matches only a public method with that name, and it is called with no
            // arguments.
            GetUIInject(elementUITransform, subObj, onClickDelegate);
            MethodInfo method = subObj.GetType().GetMethod(RegisterMethodName);
            if (null != method)
                method.Invoke(subObj, null);
        }
    }
}
