using System.Collections.Generic;
using UnityEngine;
using ValleTra.UI.Manager;
using VRThreadPool;
using Wellalia;

namespace ValleTra.Lanlario
{
    /// <summary>
    /// The live show's gift bag, opened and closed by the middle button's task button: its task
    /// page lists the live-show tasks and its exchange page the products that credits buy, both
    /// from the content API.
    /// </summary>
    public class GiftBagPanel
    {
        private GameObject mPanel;
        private GiftBagSpriteTable mSprites;
        private bool mIsLoading;

        public void Toggle(Transform parent)
        {
            if (mPanel != null)
            {
                mPanel.SetActive(!mPanel.activeSelf);
                return;
            }
            if (mIsLoading)
            {
                return;
            }
            mIsLoading = true;
            ResourceManager resMgr = ScriptManager.GetInstance().ResMgr;
            resMgr.LoadPrefab(LanlaRioConfig.AssetBundlebName, LanlaRioConfig.SpriteConfigTable, sprites =>
                resMgr.LoadPrefab(LanlaRioConfig.AssetBundlebName, LanlaRioConfig.GiftPrefabName, objs =>
                {
                    if (parent == null)
                    {
                        return;
                    }
                    mSprites = ((GameObject)sprites[0]).GetComponent<GiftBagSpriteTable>();
                    mPanel = (GameObject)Object.Instantiate(objs[0], parent, false);
                    Fill();
                }));
        }

        private void Fill()
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, param =>
            {
                List<qv_lanlario_task_info> tasks;
                List<qv_exchange_product_info> products;
                VRServiceManager.GetTVApiService().QueryLanlarioTasks(out tasks);
                VRServiceManager.GetTVApiService().QueryExchangeProducts(out products);
                return new WellaliaTuple<List<qv_lanlario_task_info>, List<qv_exchange_product_info>>(tasks, products);
            }, (handle, status, result) =>
            {
                var lists = (WellaliaTuple<List<qv_lanlario_task_info>, List<qv_exchange_product_info>>)result;
                if (mPanel == null || lists == null)
                {
                    return;
                }
                List<TaskItem> taskItems = mPanel.GetComponentInChildren<TaskSlidePage>(true).Items;
                for (int i = 0; i < taskItems.Count; i++)
                {
                    taskItems[i].Init(mSprites, task => DordatorLog.Log("GiftBagPanel: task " + task.taskId));
                    taskItems[i].UpdateUIData(i < lists.Item1.Count ? lists.Item1[i] : new qv_lanlario_task_info());
                }
                List<ChangeItem> productItems = mPanel.GetComponentInChildren<ChangeSlidePage>(true).Items;
                for (int i = 0; i < productItems.Count; i++)
                {
                    productItems[i].Init(mSprites, product => DordatorLog.Log("GiftBagPanel: product " + product.productId));
                    productItems[i].UpdateUIData(i < lists.Item2.Count ? lists.Item2[i] : new qv_exchange_product_info(), 0);
                }
            }, "GiftBagPanel.Fill", null);
        }
    }
}
