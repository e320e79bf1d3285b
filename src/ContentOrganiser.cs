using UnityEngine;

[System.Serializable]
/* Content organiser is a helper class that calculates the rectangle dimensions for nodes of
 * a grid inside a specified rectangle when initialised with the number of content per row, 
 * the desired horizontal spacing , the desired vertical spacing, the content pivot and the
 * aspect ratio of the content. 
 * 
 * Eg. We have the number of elements in a grid horizontally is 3, the number of elements in 
 * total is 5, we want 0.1 units of spacing horizontally between the two elements. We want 0.9
 * units of spacing between the two vertical elements, the pivot of each node is centered; therefore
 * the length of a node is equal to the length of a node multiplied by the nodes aspect ratio y/x.
 * To pivot the whole grid, simply set the ContentPivot = new Vector2(0.5f, 0.5f);
 * 
 */
public class ContentOrganiser
{

	/// <summary>
	/// The container rect is the rectangle on which the grid will be fitted inside of.
	/// </summary>
	public Rect ContainerRect;

	/// <summary>
	/// The content per row is how many nodes that will be shown per row.
	/// </summary>
	public int ContentPerRow = 1;

	/// <summary>
	/// The total content is the number of nodes within the grid.
	/// </summary>
	public int TotalContent = 1;

	/// <summary>
	/// The content ratio is the aspect ratio (x by y) of a single node.
	/// </summary>
	public Vector2 ContentRatio = new Vector2(1.0f, 1.0f);

	/// <summary>
	/// The calculated rectangle of a single aspect ratio.
	/// </summary>
	private Rect calculatedRect;

	/// <summary>
	/// The calculated width of a node.
	/// </summary>
	private float calculatedWidth;

	/// <summary>
	/// The calculated height of a node.
	/// </summary>
	private float calculatedHeight;

	/// <summary>
	/// The calculated X gap between two (not ill-positioned) nodes.
	/// </summary>
	private float calculatedXGap;

	/// <summary>
	/// The calculated Y gap between two (not ill-positioned) nodes.
	/// </summary>
	private float calculatedYGap;

	/// <summary>
	/// The calculated X start position determining where the grid starts on the container rectangle.
	/// </summary>
	private float calculatedXStartPos;

	/// <summary>
	/// The calculated Y start position determining where the grid starts on the container rectangle.
	/// </summary>
	private float calculatedYStartPos;

	/// <summary>
	/// The final content offset gets the decimal number determining whether the last row has
	/// the correct nodes to parse through to the grid.
	/// 
	/// Eg. result = 0 -> Number of nodes per row * Number of nodes per column
	///     result = X -> Number of nodes per row * (Number of nodes per column - 1) + X
	/// </summary>
	public int FinalContentOffset;

	/// <summary>
	/// The desired horizontal spacing is the horizontal distance in between nodes.
	/// </summary>
	public float DesiredHorizontalSpacing;

	/// <summary>
	/// The desired vertical spacing is the vertical height in between nodes. 
	/// </summary>
	public float DesiredVerticalSpacing;

	/// <summary>
	/// The content pivot the point of origin where the grid can be centered upon themselves. 
	/// To pivot the whole grid, simply set the ContentPivot = new Vector2(0.5f, 0.5f);
	/// </summary>
	public Vector2 ContentPivot;

	/// <summary>
	/// Once initialised, this function calculates a single node rectangle.
	/// </summary>
	public void InitialiseRect()
	{
		InitialiseRect(new Rect(0, 0, Screen.width, Screen.height));
	}

	/// <summary>
	/// Once initialised, this function calculates a single node rectangle.
	/// </summary>
	public void InitialiseRect(Rect withinRect)
	{
		int numColsX = ContentPerRow;
		int numRowsY = ((TotalContent - 1) / numColsX) + 1;
		float totalHorizSpacing = (numColsX - 1) * DesiredHorizontalSpacing;
		float totalVertSpacing = (numRowsY - 1) * DesiredVerticalSpacing;
		
		calculatedRect = withinRect;
		float availableWidth = calculatedRect.width - (totalHorizSpacing * calculatedRect.width);
		float availableHeight = calculatedRect.height - (totalVertSpacing * calculatedRect.height);
		
		calculatedWidth = availableWidth/this.ContentPerRow;
		calculatedHeight = (calculatedWidth * (ContentRatio.y/ContentRatio.x));
		
		calculatedXStartPos = calculatedRect.x;
		calculatedYStartPos = calculatedRect.y;
		
		calculatedXGap = DesiredHorizontalSpacing * calculatedRect.width;
		calculatedYGap = DesiredVerticalSpacing * calculatedRect.height;
		
		float desiredHeight = calculatedRect.height - availableHeight + (calculatedHeight * numRowsY);
		if(desiredHeight > calculatedRect.height)
		{
			float reductionMultiplier = calculatedRect.height/desiredHeight;
			calculatedHeight *= reductionMultiplier;
			calculatedWidth *= reductionMultiplier;
			availableWidth *= reductionMultiplier;
            calculatedXStartPos = calculatedRect.center.x - (calculatedRect.width*reductionMultiplier)*ContentPivot.x;
            calculatedYStartPos = calculatedRect.center.y - calculatedRect.height*ContentPivot.y;
            
			calculatedXGap *= reductionMultiplier;
			calculatedYGap *= reductionMultiplier;
		}

		// Calculate offset for columns in last row - this is the number of elements in the last row
		FinalContentOffset = TotalContent % ContentPerRow;
    }

	/// <summary>
	/// Call this after initialising to get the rectangle for a specific node number of the grid.
	/// </summary>
	public Rect PositionContent(int contentNumber)
	{
		int colNum = contentNumber % ContentPerRow;
		int rowNum = contentNumber / ContentPerRow;

		Rect newRect = new Rect(this.calculatedXStartPos + colNum * (this.calculatedXGap + this.calculatedWidth), 
		                        this.calculatedYStartPos + rowNum * (this.calculatedYGap + this.calculatedHeight), 
		                        this.calculatedWidth, this.calculatedHeight);

		if(Application.isEditor)
			FinalContentOffset = TotalContent % ContentPerRow; // This is so we can see the bottom rounding working when changing the number of content

		if(FinalContentOffset != 0)
		{
			int fullRows = TotalContent / ContentPerRow;
			int offsetForBottomNodes = (ContentPerRow-FinalContentOffset) + (colNum * 2);

			if(rowNum >= fullRows)
				newRect.x = this.calculatedXStartPos + offsetForBottomNodes * (this.calculatedXGap + this.calculatedWidth) * 0.5f;
		}

		return newRect;
	}
}
