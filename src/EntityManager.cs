/*
 * Keeps named prefab pools and a registry of GameEntity objects grouped by group ID, and delivers
 * integer messages to a whole group after a delay. Initialize must run before AddEntity or
 * DispatchMessage, since it creates the registry and the message queue; it then builds one pool
 * per inspector entry. DispatchMessage queues each message and schedules one Unity Invoke per
 * message, and each invoke delivers the queue head. While another invoke is pending the queue is
 * re-sorted by remaining wait, so the head is the message due soonest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//====================================================================================================================================
//====================================================================================================================================
[Serializable]
public class EntityObject
{
    public GameObject Prefab;
    /// <summary>
    /// Pool key; an empty name makes CreatePrefabPool log and skip this entry.
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// Count handed to Prefab_Pool as its amount when the pool is built.
    /// </summary>
    public int PreloadedItems = 1;

}
//====================================================================================================================================
//====================================================================================================================================
public class EntityManager : Singleton<EntityManager>
{
    public List<EntityObject> m_PoolsPrefabs = new List<EntityObject>();
    /// <summary>
    /// Keyed by entry name; each pool's parent GameObject is named with a Pool_ prefix.
    /// </summary>
    public Dictionary<string, Prefab_Pool> Pools;
    /// <summary>
    /// Group ID to entities; DispatchMessage's receivers value is looked up here.
    /// </summary>
    public Dictionary<int, List<GameEntity>> mD_Entities;

    //================================================================================================================================
    //================================================================================================================================
    public struct MSG_INFO
    {
        public float delay;
        /// <summary>
        /// Time.time at dispatch; the remaining wait is delay minus (Time.time minus this value).
        /// </summary>
        public float timeInvoked;

        public GameEntity sender;
        /// <summary>
        /// A group ID: every active entity registered under it gets the message.
        /// </summary>
        public int receivers;
        public int msg;
    }
    //================================================================================================================================
    //================================================================================================================================
    public List<MSG_INFO> mL_MSG_QUEUE;

    //================================================================================================================================
    //================================================================================================================================
    protected EntityManager() { }

    //================================================================================================================================
    //================================================================================================================================
    public void Initialize()
    {
        //make sure it will work with different scenes
        DontDestroyOnLoad(this.gameObject);


        //set up all internal Parameters
        mL_MSG_QUEUE = new List<MSG_INFO>();
        // Created only here, so AddEntity and DispatchMessage hit a null reference if Initialize
        // has not run.
        mD_Entities = new Dictionary<int, List<GameEntity>>();

        //set up all preloaded entities
        CreatePools();

        if (m_PoolsPrefabs != null && m_PoolsPrefabs.Count > 0)
        {
            EntityObject currObj = null;
            for (int i = 0; i < m_PoolsPrefabs.Count; i++)
            {
                currObj = m_PoolsPrefabs[i];
                CreatePrefabPool(currObj.Prefab, currObj.PreloadedItems, currObj.name);
            }
        }
    }

    //====================================================================================================================================
    //====================================================================================================================================
    private void CreatePools()
    {
        // Built only when missing, so a second Initialize keeps existing pools and its entries are
        // rejected as duplicate names; CreatePrefabPool calls this too, so it works before
        // Initialize.
        if (Pools == null)
        {
            Pools = new Dictionary<string, Prefab_Pool>();
        }

        if (m_PoolsPrefabs == null)
        {
            m_PoolsPrefabs = new List<EntityObject>();
        }
    }
    //====================================================================================================================================
    //====================================================================================================================================
    public void CreatePrefabPool(GameObject prefab, int amount, string name)
    {
        CreatePools();
        // check if the name is valid
        if (string.IsNullOrEmpty(name))
        {
            Debug.Log("The pool name is empty or null");
            return;
        }
        // check if there is no another pool with similar key
        if (Pools.ContainsKey(name))
        {
            // Duplicate names are refused; the pool first registered under a name stays.
            Debug.Log("The pool name: " + name + " already exist");
            return;
        }
        // now create the new pool, we will instantiate an instance of "mPool" and put it as a child of this manager so that it will not get destroyed on load new level
        if (name == null || name == string.Empty)
        {
            name = "Pool_" + prefab.name;
        }
        // Example: entry name Enemy gives dictionary key Enemy and a parent GameObject named
        // Pool_Enemy.
        Prefab_Pool newPool = new Prefab_Pool("Pool_" + name, prefab, amount);
        Pools.Add(name, newPool);

        // set parent
        newPool.GetPoolParent().transform.parent = transform;
    }

    //====================================================================================================================================
    //====================================================================================================================================
    public void DespawnAllPools()
    {
        foreach (KeyValuePair<string, Prefab_Pool> pair in Pools)
        {
            // Pools is null until CreatePools has run through Initialize or CreatePrefabPool, so
            // calling this earlier throws.
            Pools[pair.Key].DespawnAll();
        }
    }

    //====================================================================================================================================
    //====================================================================================================================================
    public void AddEntity(GameObject obj)
    {
        GameEntity tEntity = obj.GetComponent<GameEntity>();
        if (tEntity == null)
        {
            // A missing GameEntity is added instead of rejecting the object; the added component's
            // own group ID then decides its group.
            Debug.LogWarning("Entity __" + obj.name + "__ doesnt have GameEntity class, Adding one");
            obj.AddComponent<GameEntity>();
            tEntity = obj.GetComponent<GameEntity>();
            if (tEntity == null)
            {
                return;
            }
        }
        // Grouped by mI_EntityGroupID, not mI_EntityID. Nothing here checks for repeats, so adding
        // one object twice lists it twice and it then receives every group message twice.
        int entityID = tEntity.mI_EntityGroupID;
        if (mD_Entities.ContainsKey(entityID))
        {
            List<GameEntity> temp = mD_Entities[entityID];
            temp.Add(tEntity);
            mD_Entities[entityID] = temp;
        }
        else
        {
            List<GameEntity> temp = new List<GameEntity>();
            temp.Add(tEntity);
            mD_Entities.Add(entityID, temp);
        }
    }

    //====================================================================================================================================
    //====================================================================================================================================
    /// <summary>
    /// Dispatchs the message.
    /// </summary>
    /// <param name="delay">Delay.</param>
    /// <param name="sender">Entity witch is sendig the message</param>
    /// <param name="receivers">Entities group ID where the message are going to be send</param>
    /// <param name="message">Message.</param>
    public void DispatchMessage(float delay, GameEntity sender, int receivers, int message)
    {
        MSG_INFO newMSG;
        newMSG = new MSG_INFO();
        newMSG.delay = delay;
        newMSG.timeInvoked = Time.time;
        newMSG.receivers = receivers;
        newMSG.sender = sender;
        newMSG.msg = message;

        // Example: A with delay 5 at time 0, then B with delay 1 at time 1. A's invoke is pending,
        // so the queue is sorted to B (1 left), A (4 left); the invoke at time 2 delivers B and
        // the one at time 5 delivers A. Appended unsorted, A would arrive at time 2.
        if (IsInvoking("DispatchedMesasge"))            //ifThisMethodIsCallend
            ArrangeQueue(newMSG);
        else
            mL_MSG_QUEUE.Add(newMSG);

        // One invoke per message keeps deliveries equal to dispatches: the delay decides when a
        // pop happens, the queue order decides which message is popped. Invoke finds the method by
        // this string, so renaming DispatchedMesasge breaks delivery.
        Invoke("DispatchedMesasge", delay);          // test first outside the "IsInvoking()" section, there was some performance problyems (the message was dispatched 10+ times)
    }
    //====================================================================================================================================
    //====================================================================================================================================
    /// <summary>
    /// Dispatcheds the mesasge.
    /// </summary>
    void DispatchedMesasge()
    {
        // Always takes index 0, which after ArrangeQueue is the message with the least remaining
        // wait, not necessarily the one whose own invoke just fired.
        MSG_INFO info = mL_MSG_QUEUE[0];
        if (mD_Entities.ContainsKey(info.receivers))
        {
            List<GameEntity> temp = mD_Entities[info.receivers];
            foreach (GameEntity entity in temp)
            {
                // Inactive entities are skipped with no retry; the message is removed either way.
                if (entity.isActive)
                {
                    entity.ReceiveMessage(info.msg, info.sender);
                }
            }
        }
        else
        {
            // An unknown group only logs; the message is still dropped below.
            Debug.LogError("ERROR: Receivers _" + info.receivers + "_ doesnt exist in mD_Entities");
        }
        mL_MSG_QUEUE.RemoveAt(0);
    }
    //====================================================================================================================================
    //====================================================================================================================================
    void ArrangeQueue(MSG_INFO newMSG)
    {
        mL_MSG_QUEUE.Add(newMSG);
        float waitTimeLeft = 10000000;
        MSG_INFO tempMSG;


        int count = 0;
        //first, sort messages by its timer
        List<MSG_INFO> tempL = new List<MSG_INFO>();
        while (count != mL_MSG_QUEUE.Count)
        {
            int chosen = count;
            waitTimeLeft = 10000000;
            for (int i = count; i < mL_MSG_QUEUE.Count; i++)
            {
                // Remaining wait is delay minus time since dispatch: delay 5 sent at Time.time 2
                // and checked at 4 gives 3. Overdue messages go negative and sort first.
                float tempDecresed = (mL_MSG_QUEUE[i].delay - (Time.time - mL_MSG_QUEUE[i].timeInvoked));
                if (tempDecresed < waitTimeLeft)
                {
                    waitTimeLeft = tempDecresed;
                    chosen = i;
                }
            }
            // Selection sort: the smallest remaining wait from position count onward is swapped
            // into count and copied to tempL, so tempL ends in ascending order.
            tempMSG = mL_MSG_QUEUE[chosen];
            mL_MSG_QUEUE[chosen] = mL_MSG_QUEUE[count];
            mL_MSG_QUEUE[count] = tempMSG;
            tempL.Add(tempMSG);
            count++;
        }
        // The field now points to a new list, so any reference held to the old list stops seeing
        // the queue.
        mL_MSG_QUEUE = tempL;
    }
}

//====================================================================================================================================
//====================================================================================================================================
