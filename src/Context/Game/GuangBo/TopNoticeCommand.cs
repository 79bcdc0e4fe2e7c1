/*
 * Shows top-of-screen notices one at a time. Execute enqueues the text in the model's queue and,
 * unless a banner is already visible, calls refTopNoticeInfo. That method shows the front notice,
 * slides the banner in, dequeues the notice and starts a countdown. When the countdown ends, the
 * banner slides out and either hides, if the queue is empty, or shows the next notice 0.2 seconds
 * later.
 */
using System;
using strange.extensions.command.impl;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Login;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.GuangBo
{
    public class TopNoticeCommand : GuangBoBaseCommand
    {
        public int time;
        /// <summary>
        /// Kept in a field so the countdown callback animates the same banner tween.
        /// </summary>
        private Tween tween;
        public TopNoticeCommand(){}

        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            TopNoticeObject  topNoticeObject =  new TopNoticeObject();
            topNoticeObject._content = Content;
            Model._topNoticeObject.Enqueue(topNoticeObject);
            // While a banner is on screen the new notice waits; the running countdown shows it next.
            if (null != UIModel.TopNotice && UIModel.TopNotice.gameObject.activeSelf)
            {
                return;
            }
            refTopNoticeInfo(Model._topNoticeObject.Count);
        }

        public void refTopNoticeInfo(int count)
        {
            if (null != UIModel.TopNotice)
            {   
                // Removes any earlier countdown so only one notice timer runs.
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("TopNoticeCommand");
                tween = UIModel.TopNotice.GetComponentInChildren<Tween>(true);
                if (tween == null) 
                {
                    LogManager.LogError("tween == null");
                    return;    
                }
  
                // Peek throws on an empty queue. This point is reached only after Execute enqueues
                // or after the countdown sees Count above zero, so the null check catches only
                // null entries.
                TopNoticeObject  topNoticeObject  =  Model._topNoticeObject.Peek();
                if (topNoticeObject  == null) {

                    return;
                }
                UIModel.TopNotice.InitUiInfo(topNoticeObject._content);
     
                GameObjectHelper.SetActiveSilent(UIModel.TopNotice.gameObject, true);
         
                tween.KillActing();
                // Slides in over 0.2 seconds from (0, 150) to (0, 10); the end of the countdown
                // plays the reverse.
                tween.TweenData.Time = 0.2f;
                tween.TweenData.From = new Vector4(0F,150F,0F,0F);
                tween.TweenData.To = new Vector4(0F,10F,0F,0F);
                tween.PerformActing();
                // A notice alone in the queue stays 5 seconds, and one with others waiting stays
                // 2. For example, three queued notices show for 2, 2 and then 5 seconds.
                time = (count == 1) ? 5:2;
                count = count-1;
                // Dequeued as soon as it is shown, so the queue holds only notices still waiting.
                Model._topNoticeObject.Dequeue();
                Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("TopNoticeCommand",(float)time,(int  pTime) => 
                {
                    if(pTime <= 0)
                    {
                        tween.KillActing();
                        tween.TweenData.Time = 0.2f;
                        tween.TweenData.From = new Vector4(0F,10F,0F,0F);
                        tween.TweenData.To = new Vector4(0F,150F,0F,0F);
                        tween.PerformActing();
                        if (Model._topNoticeObject.Count <= 0) {
                            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("TopNoticeCommand");
                            GameObjectHelper.SetActiveSilent(UIModel.TopNotice.gameObject, false);  
                        }
                        else
                        {
                             // The delay lets the 0.2-second slide-out finish before the next
                             // notice slides in. The queue count is read when the delay ends.
                             ManagerMediator.TaskQueueManager.DelayAction(() => {refTopNoticeInfo(Model._topNoticeObject.Count);}, 0.2f, null);
                        }
                    }
                });
            }
        }
    }
}
