using UnityEngine;

/// <summary>
/// The co-workers menu: the task list's buttons, built by the GkTaskMenu beside this, each switched to
/// show its level's leaderboard, which slides in to the right panel.
/// </summary>
public class GkBraggingMenu : MonoBehaviour
{
	public Transform trRightPanel;

	void Start()
	{
		// The task list adds its buttons in level order, so the i-th button is level i+1.
		GkTaskData[] buttons = GetComponentsInChildren<GkTaskData>();
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetData(i + 1, buttons[i].textTask.text, false);
		}
	}
}
