/*
 * Fills a grid with one icon per achievement component on AchievementsPrefab itself. Cells are
 * sized so NbIconPerLine fit across the content width at a 3:1 width-to-height ratio. The content
 * is then made tall enough for all rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class YamchievementDisplay : MonoBehaviour
{
    public GameObject DisplayPrefab;
    public GameObject Content;
    public int NbIconPerLine;

    public GameObject AchievementsPrefab;

    private void Start()
    {
        ArrangeElements();
    }

    public void ArrangeElements()
    {
        Yamchievement[] list = AchievementsPrefab.GetComponents<Yamchievement>();
        int nbElements = list.Length;
        int nbLines = Mathf.CeilToInt((float) nbElements/NbIconPerLine);
        RectTransform rectTransform = (RectTransform) Content.transform;
        GridLayoutGroup grid = Content.GetComponent<GridLayoutGroup>();
        Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(rectTransform);
        float width = bounds.size.x;
        // Example: a width of 1000, padding of 10 each side, spacing of 20 and 4 icons per line
        // leave 920 usable, giving cells of 230 by about 76.7; 10 achievements need 3 rows.
        float totalNeeded = (width - grid.padding.left - grid.padding.right) - (NbIconPerLine - 1)*grid.spacing.x;
        float spaceForOne = (totalNeeded)/NbIconPerLine;
        float height = spaceForOne/3*nbLines + grid.spacing.y*(nbLines - 1) + grid.padding.top + grid.padding.bottom;
        grid.cellSize = new Vector2(spaceForOne, spaceForOne/3);
        rectTransform.anchoredPosition = new Vector2(0, 0);
        rectTransform.sizeDelta = new Vector2(0, height);

        // Icons are added without removing existing children, so calling this again duplicates
        // them.
        foreach (Yamchievement achievement in list)
        {
            CreateIcon(achievement);
        }
    }

    void CreateIcon(Yamchievement achievement)
    {
        GameObject icon = Instantiate(DisplayPrefab);
        RectTransform rectTransform = icon.GetComponent<RectTransform>();
        rectTransform.SetParent(Content.transform, false);
        YamchievementIcon img = icon.GetComponent<YamchievementIcon>();
        img.Set(achievement);
        icon.name = "AchIcon_" + achievement.Name;
    }
}
