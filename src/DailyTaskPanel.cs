using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily mission panel of the menu: one row per mission of ConfigDailyMission with its
/// progress, reward and claim button. The rows are made in code under taskListContent on the first
/// Open; each claim button is named BTN_CLAIM.
/// </summary>
public class DailyTaskPanel : MonoBehaviour
{
    #region VARIABLE
    public Transform taskListContent;

    private class TaskRow
    {
        public Text LBL_NAME;
        public Text LBL_PROGRESS;
        public Text LBL_REWARD;
        public Button BTN_CLAIM;
        public Text LBL_CLAIM;
    }

    /// <summary>
    /// One row per record of ConfigDailyMission, in the same order. Built once, then reused.
    /// </summary>
    private List<TaskRow> listTaskRow;
    #endregion

    #region Public Methods
    /// <summary>
    /// True when a mission reward is waiting to be claimed: a mission reached its target and is
    /// not claimed yet.
    /// </summary>
    public bool CheckDailyTask()
    {
        var records = ConfigDataManager.configDailyMission.records;
        for (int i = 0; i < records.Count; i++)
        {
            if (IsReached(records[i]) && !IsClaimed(records[i]))
                return true;
        }
        return false;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        if (listTaskRow == null)
            InitTaskRows();
        RefreshTaskRows();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pays the zeni of the mission at this index of ConfigDailyMission, once, when it reached its
    /// target. Rows' BTN_CLAIM buttons call it with their own index.
    /// </summary>
    public void OnClaim(int index)
    {
        var record = ConfigDataManager.configDailyMission.records[index];
        if (!IsReached(record) || IsClaimed(record))
            return;

        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Marked claimed first; both calls save.
        SingletonMono<DataManager>.I.ClaimDailyTaskReward(record.id);
        SingletonMono<DataManager>.I.AddZeni(record.reward);

        if (listTaskRow != null)
            RefreshTaskRows();
    }
    #endregion

    #region Private Methods
    private DailyTaskData GetTaskData(ConfigDailyMissionRecord record)
    {
        // Read without GetDailyMission, which would add an entry for every mission looked at.
        var dailyTask = SingletonMono<DataManager>.I.saveData.dailyTask;
        if (dailyTask == null || !dailyTask.ContainsKey(record.id))
            return null;
        return dailyTask[record.id];
    }

    private bool IsReached(ConfigDailyMissionRecord record)
    {
        var data = GetTaskData(record);
        return data != null && data.number >= record.target;
    }

    private bool IsClaimed(ConfigDailyMissionRecord record)
    {
        var data = GetTaskData(record);
        return data != null && data.isClaimed;
    }

    private void InitTaskRows()
    {
        listTaskRow = new List<TaskRow>();
        var records = ConfigDataManager.configDailyMission.records;
        for (int i = 0; i < records.Count; i++)
        {
            // Per-iteration copy so each click handler keeps its own index.
            int taskIndex = i;
            GameObject item = new GameObject("TASK_ITEM", typeof(RectTransform));
            item.transform.SetParent(taskListContent, false);
            item.transform.localScale = Vector3.one;

            TaskRow row = new TaskRow();
            row.LBL_NAME = CreateText("LBL_NAME", item.transform);
            row.LBL_PROGRESS = CreateText("LBL_PROGRESS", item.transform);
            row.LBL_REWARD = CreateText("LBL_REWARD", item.transform);

            GameObject button = new GameObject("BTN_CLAIM", typeof(RectTransform));
            button.transform.SetParent(item.transform, false);
            button.AddComponent<Image>();
            row.BTN_CLAIM = button.AddComponent<Button>();
            row.BTN_CLAIM.onClick.AddListener(() => OnClaim(taskIndex));
            row.LBL_CLAIM = CreateText("LBL_CLAIM", button.transform);

            listTaskRow.Add(row);
        }
    }

    private Text CreateText(string name, Transform parent)
    {
        GameObject label = new GameObject(name, typeof(RectTransform));
        label.transform.SetParent(parent, false);
        return label.AddComponent<Text>();
    }

    private void RefreshTaskRows()
    {
        var records = ConfigDataManager.configDailyMission.records;
        for (int i = 0; i < listTaskRow.Count && i < records.Count; i++)
        {
            var record = records[i];
            var row = listTaskRow[i];
            var data = GetTaskData(record);
            int number = (data != null) ? data.number : 0;
            bool reached = IsReached(record);
            bool claimed = IsClaimed(record);

            row.LBL_NAME.text = record.name;
            // The count keeps rising after the target; the label stops at it.
            row.LBL_PROGRESS.text = string.Format("{0}/{1}", System.Math.Min(number, record.target), record.target);
            row.LBL_REWARD.text = string.Format("x{0}", record.reward);
            row.LBL_CLAIM.text = claimed ? "CLAIMED" : "CLAIM";
            row.BTN_CLAIM.interactable = reached && !claimed;
        }
    }
    #endregion
}
