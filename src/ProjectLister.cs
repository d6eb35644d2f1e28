/*
 * Fills a UI list with one instantiated button per subdirectory of the projects folder and gives
 * each button its folder name through a StringMemory component. When there are no folders, it
 * shows an empty-state object instead. Each rebuild first destroys the buttons from the previous
 * build.
 */
using System.IO;
using UnityEngine;

public class ProjectLister : MonoBehaviour
{
    public bool updateOnEnable;
    public Transform listParent;
    public GameObject listElementPrefab;
    public string[] projectNames;
    public GameObject[] projectButtons;

    public GameObject emptyFeedback;

    void OnEnable()
    {
        if (updateOnEnable)
        {
            ListProjects();
        }
    }

    public void ListProjects()
    {
        ClearList();
        // GetDirectories returns full paths; the loop below strips the projects path so only names
        // remain.
        projectNames = Directory.GetDirectories(ProjectManager.projectsPath);

        if (projectNames.Length == 0)
        {
            emptyFeedback.SetActive(true);
        }
        else
        {
            emptyFeedback.SetActive(false);
            projectButtons = new GameObject[projectNames.Length];
            for (int i = 0; i < projectNames.Length; i++)
            {
                // Replace removes every occurrence of the prefix, so projectsPath followed by Demo
                // becomes Demo.
                projectNames[i] = projectNames[i].Replace(ProjectManager.projectsPath, string.Empty);
                projectButtons[i] = Instantiate(listElementPrefab);
                projectButtons[i].transform.SetParent(listParent);
                // SetParent keeps the world transform by default, which can change local scale
                // under a scaled canvas, so scale is reset to one.
                projectButtons[i].transform.localScale = Vector3.one;
                projectButtons[i].GetComponent<StringMemory>().PushString(projectNames[i]);
                projectButtons[i].SetActive(true);
            }
        }
    }

    public void ClearList()
    {
        projectNames = new string[0];
        for (int i = 0; i < projectButtons.Length; i++)
        {
            Destroy(projectButtons[i]);
        }
    }
}
