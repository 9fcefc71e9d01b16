/*
 * Sizes a GridLayoutGroup's cells so they fill one axis of its RectTransform at a fixed aspect
 * ratio, then grows the other axis to fit every child. Refresh runs on Start, in the editor as
 * well as in play, and can be called again when children change. It reads the constraint, computes
 * the cell size, rewrites the rect's anchors and size through the anchor helpers, and writes
 * cellSize last. Only FixedColumnCount and FixedRowCount are handled.
 */
namespace Common
{
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    [RequireComponent(typeof(GridLayoutGroup))]
    public class GridLayoutExpender : MonoBehaviour
    {
        /// <summary>
        /// Cell height divided by cell width. With columns fixed, height = width * ratio. With rows
        /// fixed, width = height / ratio, so the row case needs a non-zero value.
        /// </summary>
        public float CellAspectRatio;

        private void Start()
        {
            Refresh();
        }

        public void Refresh()
        {
            var count = transform.childCount;
            // With no children there is nothing to lay out, so anchors, size and cellSize stay as
            // they are.
            if (count == 0)
            {
                return;
            }
            var cellWidth = 0f;
            var cellHeight = 0f;
            var rectTransform = (RectTransform)transform;
            // Both sizes come from the bounds RectTransformUtility computes for this rect, and
            // they are read before the anchors below are changed.
            var width = RectTransformUtility.CalculateRelativeRectTransformBounds(rectTransform).size.x;
            var height = RectTransformUtility.CalculateRelativeRectTransformBounds(rectTransform).size.y;
            var gridLayoutGroup = GetComponent<GridLayoutGroup>();
            switch (gridLayoutGroup.constraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    var columns = gridLayoutGroup.constraintCount;
                    // Example: width 330, padding 10 and 10, spacing.x 5 and 3 columns give 330 -
                    // 20 - 10 = 300, so cells are 100 wide; with ratio 1.5 they are 150 tall.
                    var widthWithoutSpacing = width - gridLayoutGroup.padding.left - gridLayoutGroup.padding.right - (columns - 1) * gridLayoutGroup.spacing.x;
                    cellWidth = widthWithoutSpacing / columns;
                    cellHeight = cellWidth * CellAspectRatio;

                    // Continuing the example: 7 children need ceil(7/3) = 3 rows, so with
                    // spacing.y 5 and padding 10 and 10 the height is 450 + 10 + 20 = 480. The
                    // anchors pin the rect to the top edge and stretch it across, so only the
                    // height is set.
                    var actualRows = Mathf.CeilToInt(count / (float)columns);
                    height = cellHeight * actualRows + gridLayoutGroup.spacing.y * (actualRows - 1) + gridLayoutGroup.padding.top + gridLayoutGroup.padding.bottom;
                    rectTransform.anchorMin = GetMinAnchorsForGrid(gridLayoutGroup);
                    rectTransform.anchorMax = GetMaxAnchorsForGrid(gridLayoutGroup);
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
                    break;
                case GridLayoutGroup.Constraint.FixedRowCount:
                    var rows = gridLayoutGroup.constraintCount;
                    // Mirrors the column case: the measured height is split into the fixed rows,
                    // and the width follows from the ratio.
                    var heightWithoutSpacing = height - gridLayoutGroup.padding.top - gridLayoutGroup.padding.bottom - (rows - 1) * gridLayoutGroup.spacing.y;
                    cellHeight = heightWithoutSpacing / rows;
                    cellWidth = cellHeight / CellAspectRatio;

                    var actualColumns = Mathf.CeilToInt(count / (float)rows);
                    width = cellWidth * actualColumns + gridLayoutGroup.spacing.x * (actualColumns - 1) + gridLayoutGroup.padding.left + gridLayoutGroup.padding.right;
                    // The anchors pin the rect to the left edge and stretch it top to bottom; the
                    // offsets then run from that edge to the computed width, with no vertical
                    // inset.
                    rectTransform.anchorMin = GetMinAnchorsForGrid(gridLayoutGroup);
                    rectTransform.anchorMax = GetMaxAnchorsForGrid(gridLayoutGroup);
                    rectTransform.offsetMin = Vector2.zero;
                    rectTransform.offsetMax = new Vector2(width, 0f);
                    break;
                default:
                    // Any other constraint returns before cellSize is written, so the grid keeps
                    // its current cells.
                    Debug.LogWarning(string.Concat("GridLayoutExpender has no effect with constraint ", gridLayoutGroup.constraint));
                    return;
            }
            gridLayoutGroup.cellSize = new Vector2(cellWidth, cellHeight);
        }

        /// <summary>
        /// Anchor minimum for each supported constraint, paired with GetMaxAnchorsForGrid; other
        /// constraints throw.
        /// </summary>
        public Vector2 GetMinAnchorsForGrid(GridLayoutGroup grid)
        {
            switch (grid.constraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    return new Vector2(0f, 1f);
                case GridLayoutGroup.Constraint.FixedRowCount:
                    return new Vector2(0f, 0f);
                default:
                    throw new System.NotSupportedException(string.Concat("GridLayoutExpender has no effect with constraint ", grid.constraint));
            }
        }

        public Vector2 GetMaxAnchorsForGrid(GridLayoutGroup grid)
        {
            switch (grid.constraint)
            {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    return new Vector2(1f, 1);
                case GridLayoutGroup.Constraint.FixedRowCount:
                    return new Vector2(0f, 1f);
                default:
                    throw new System.NotSupportedException(string.Concat("GridLayoutExpender has no effect with constraint ", grid.constraint));
            }
        }

        /// <summary>
        /// Maps child alignment to a pivot. x is 0, 0.5 or 1 for left, center or right, and y is
        /// inverted: upper gives 0 and lower gives 1.
        /// </summary>
        public Vector2 GetPivotForGrid(GridLayoutGroup grid)
        {
            switch (grid.childAlignment)
            {
                case TextAnchor.UpperLeft:
                    return new Vector2(0f, 0f);
                case TextAnchor.UpperCenter:
                    return new Vector2(0.5f, 0f);
                case TextAnchor.UpperRight:
                    return new Vector2(1f, 0f);
                case TextAnchor.MiddleLeft:
                    return new Vector2(0f, 0.5f);
                case TextAnchor.MiddleCenter:
                    return new Vector2(0.5f, 0.5f);
                case TextAnchor.MiddleRight:
                    return new Vector2(1f, 0.5f);
                case TextAnchor.LowerLeft:
                    return new Vector2(0f, 1f);
                case TextAnchor.LowerCenter:
                    return new Vector2(0.5f, 1f);
                case TextAnchor.LowerRight:
                    return new Vector2(1f, 1f);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
