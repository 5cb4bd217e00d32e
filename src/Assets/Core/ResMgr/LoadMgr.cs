/*
 * A download queue that loads ResBundles one at a time. Init and AddRes2Load append to the queue.
 * Adding the first item to an empty queue starts DownloadTask through ResourceMgr.RunTask, and the
 * task loads the front bundle until the queue is empty. DownloadFirst moves a queued bundle to the
 * front so it loads next, and RemoveBundleFromDownList takes one out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.ResMgr;
using Assets.Core.Helper;

namespace Assets.Core.ResMgr
{
    //排序
    class SortBundle : IComparer<ResBundle>
    {
        /// <summary>
        /// Orders bundles by ascending SuggestPrior, and equal values compare as 0.
        /// </summary>
        public int Compare(ResBundle s1, ResBundle s2)
        {
            int res = 0;
            if (s1.SuggestPrior < s2.SuggestPrior)
                res = -1;
            else if (s1.SuggestPrior > s2.SuggestPrior)
                res = 1;

            return res;
        } 
    }

    public class LoadMgr
    {
        protected List<ResBundle> _loadList = new List<ResBundle>();

        public bool debugSwitch = false;

        #region 优先检查资源完成进度
        public float _CheckPriorProgress = 0f;
        public bool _CheckPriorDone = false;
        #endregion  

        /// <summary>
        /// Only fills the queue; start must be called to begin loading.
        /// </summary>
        public void Init(List<ResBundle> bundles)
        {
            _loadList.AddRange(bundles);
        }

        public void Clear()
        {
            _loadList.Clear();            
        }

        public void start()
        {
            ResourceMgr.Instance.RunTask(DownloadTask());
        }

        public void AddRes2Load(ResBundle bnd)
        {
            _loadList.Add(bnd);
            // Starts only when the queue goes from empty to one item, so a running task is never
            // started twice. If Init queued 3 bundles and start was not called, this add makes 4
            // and still starts nothing.
            if (1 == _loadList.Count)            
                start();            
        }

        IEnumerator DownloadTask()
        {
            // One bundle at a time from the front; a bundle that fails is dropped like one that loads.
            while (_loadList.Count > 0)
            {
                ResBundle bundle = _loadList[0];
                IEnumerator eLoadFun = bundle.LoadBundle(true);
                while (eLoadFun.MoveNext())
                {
                    yield return eLoadFun.Current;
                }
                // Removed by reference rather than by index, because DownloadFirst may have put
                // another bundle at index 0 while this one was loading.
                _loadList.Remove(bundle);
            }
        }

        public void DownloadFirst(ResBundle bundle)
        {
            // Does nothing for a bundle that is not queued. The bundle currently loading can be
            // pushed back from index 0 but keeps loading.
            if (_loadList.Contains(bundle))
            {
                _loadList.Remove(bundle);
                _loadList.Insert(0, bundle);
            }
        }

        /// <summary>
        /// Returns the bundle if it was queued, otherwise null. Removing the bundle currently
        /// loading does not stop its load.
        /// </summary>
        public ResBundle RemoveBundleFromDownList(ResBundle bundle)
        {
            if (_loadList.Contains(bundle))
            {
                _loadList.Remove(bundle);     
                return bundle;
            }
            return null;
        }
    }
}
