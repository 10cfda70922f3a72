// Stand-ins for two UI widgets from outside the project: the level map's paged scroll view and the
// settings toggle. They keep what they are given.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int Page { get; private set; }
    public int SelectedPage { get; private set; }

    public void SetPage(int aPageIndex) => Page = aPageIndex;
    public void SetPageSelection(int aPageIndex) => SelectedPage = aPageIndex;
}

public class Switch : MonoBehaviour
{
    public bool isOn;
}
