using System.Collections.Generic;
using UnityEngine;

public class UIAssistant : MonoBehaviour
{
    [System.Serializable]
    public class Page
    {
        public string name;
        public List<string> panels = new List<string>();
    }

    public static UIAssistant main;

    public List<CPanel> panels = new List<CPanel>();
    /// <summary>
    /// The first page is the one shown at start.
    /// </summary>
    public List<Page> pages = new List<Page>();

    string currentPage;
    string previousPage;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        ShowPage(pages[0].name);
    }

    /// <summary>
    /// Shows the panels of the page and hides the others.
    /// </summary>
    public void ShowPage(string name)
    {
        if (currentPage != name)
            previousPage = currentPage;
        currentPage = name;

        var page = pages.Find(p => p.name == name);
        foreach (var panel in panels)
            panel.SetVisible(page.panels.Contains(panel.name), false);
    }

    public void ShowPreviousPage()
    {
        ShowPage(previousPage);
    }

    public string GetCurrentPage()
    {
        return currentPage;
    }

    public void SetPanelVisible(string name, bool visible = true, bool immediate = false)
    {
        panels.Find(p => p.name == name).SetVisible(visible, immediate);
    }

    public void HideAllPanel()
    {
        foreach (var panel in panels)
            panel.SetVisible(false, false);
    }

    /// <summary>
    /// Hides and shows the panel at once, so its components refresh in OnEnable.
    /// </summary>
    public void SetPanelRefresh(string name)
    {
        var panel = panels.Find(p => p.name == name).gameObject;
        panel.SetActive(false);
        panel.SetActive(true);
    }
}
