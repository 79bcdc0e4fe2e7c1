/*
 * Sets the GameObject of every registered canvas active or inactive according to the injected
 * IsShow flag.
 */
using System.Collections.Generic;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    public class ShowHideAllUICommand : UIBaseCommand
    {
        /// <summary>
        ///     是否显示
        /// </summary>
        [Inject]
        public bool IsShow { get; set; }

        [Inject]
        public UIModel Model { get; set; }

        public override void Execute()
        {
            // Walks Model.Canvases with an explicit enumerator inside using, so it is disposed at
            // the end; the dictionary must not change while the loop runs.
            using (Dictionary<string, Canvas>.ValueCollection.Enumerator enumerator = Model.Canvases.Values
                .GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Canvas cur = enumerator.Current;
                    // Null entries, including Unity canvases that were destroyed, are skipped.
                    if (null == cur)
                    {
                        continue;
                    }

                    cur.gameObject.SetActiveSilent(IsShow);
                }
            }
        }
    }
}
