/*
 * Defines a coroutine-based data source contract, a progress tracker and a stub source that makes
 * test data. The Fetch and Prepare methods are IEnumerators that hand their result to
 * completeAction instead of returning it, so a caller must iterate them, for example with
 * StartCoroutine, to get anything; the Get methods answer at once. The stub builds everything in
 * memory and calls completeAction before its first yield, so results arrive on the first step.
 * Progress goes through an optional DataAdapterProgressChecker, which the stub advances only while
 * fetching cubes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace DataAdapter {
	public abstract class IDataAdapter : MonoBehaviour {
		public abstract IEnumerator FetchCubeData(System.Action<List<iCubeData>> completeAction, DataAdapterProgressChecker progressChecker);
		public abstract IEnumerator FetchItemsForCube(string id, System.Action<List<iItemData>> completeAction);
		public abstract IEnumerator FetchArticleForItem(string id, System.Action<iArticleData> completeAction);
		public abstract IEnumerator FetchThreeSixtyForItem(string id, System.Action<iThreeSixtyData> completeAction);
		
		public abstract iSceneData GetSceneDataForItem(string id);
		public abstract iCubeData GetCubeData(string id);
		
		public abstract IEnumerator PrepareItemData(List<iItemData> data, System.Action<List<iItemData>> completeAction, DataAdapterProgressChecker progressChecker);
		public abstract IEnumerator PrepareArticleData(iArticleData data, System.Action<iArticleData> completeAction, DataAdapterProgressChecker progressChecker);
		public abstract IEnumerator PrepareThreeSixtyData(iThreeSixtyData data, System.Action<iThreeSixtyData> completeAction, DataAdapterProgressChecker progressChecker);
	}
	
	/// <summary>
	/// Tracks progress as an amount between 0 and a required total fixed at construction. A total
	/// of zero or less becomes 0, and every setter clamps the amount into the range 0 to the total.
	/// </summary>
	public class DataAdapterProgressChecker {
		private float currentCompletionAmount;
		private float requiredCompletionAmount;
		
		public DataAdapterProgressChecker(float completionAmount = 1){
			currentCompletionAmount = 0;
			requiredCompletionAmount = completionAmount > 0 ? completionAmount : 0;
		}
		
		/// <summary>
		/// Returns the fraction done; for example, a total of 4 with 1 done gives 0.25. A zero
		/// total avoids the division and reports 0 or 1 instead.
		/// </summary>
		public float CurrentProgressPercentage { get {
			if(requiredCompletionAmount > 0){
				return currentCompletionAmount / requiredCompletionAmount;
			} else if(currentCompletionAmount > 0){
				return 1;
			} else {
				return 0;
			}
		} }
		
		public float RequiredCompletionAmount { get { return requiredCompletionAmount; } }
		
		public void IncrementProgress(float byAmount){
			SetProgress(currentCompletionAmount + byAmount);
		}
		
		/// <summary>
		/// Takes a fraction of the total: with a total of 4, an argument of 0.5 adds 2.
		/// </summary>
		public void IncrementProgessByPercentage(float byAmount){
			IncrementProgress(byAmount * requiredCompletionAmount);
		}
		
		public void SetProgress(float toAmount){
			currentCompletionAmount = Mathf.Clamp(toAmount, 0, requiredCompletionAmount);
		}
		
		public void SetProgressToPercentage(float toAmount){
			SetProgress(toAmount * requiredCompletionAmount);
		}
	}
	
	public class StubDataAdapter : IDataAdapter {
		
		public int TestCubeCount = 8;
		public int TestItemCount = 55;
		
		
		public override IEnumerator FetchCubeData (Action<List<iCubeData>> completeAction, DataAdapterProgressChecker progressChecker)
		{
			List<iCubeData> cubeDataList = new List<iCubeData>();
			for(int i = 0; i < TestCubeCount; ++i){
				cubeDataList.Add(GetCubeData(i.ToString()));
				// Each cube adds 1/TestCubeCount, so a checker with the default total of 1 reaches
				// 100% after the last cube. A count of 0 skips the loop and never divides.
				if(progressChecker != null) progressChecker.IncrementProgress(1f / TestCubeCount);
			}
			completeAction(cubeDataList);
			yield return false;
		}
		
		public override IEnumerator FetchItemsForCube (string id, Action<List<iItemData>> completeAction)
		{
			List<iItemData> itemDataList = new List<iItemData>();
			for(int i = 0; i < TestItemCount; ++i){
				// Ids run from "1" to TestItemCount, and item types cycle through the first three
				// ItemType values by i % 3.
				itemDataList.Add(new ItemData((i + 1).ToString(), 
				                              "Some Text " + (i + 1),
				                              Interface.ResourceManager.Resources.Textures.IconSample.Load(),
				                              (Interface.ItemType)(i % 3)));
			}
			completeAction(itemDataList);
			yield return false;
		}
		
		
		public override IEnumerator FetchArticleForItem (string id, Action<iArticleData> completeAction)
		{
			iArticleData articleData = new ArticleData("0",
				                                           "Some Heading",
				                                           Interface.ResourceManager.Resources.Textures.BlueBar.Load(),
				                                           "Some text goes here!");
			completeAction(articleData);
			yield return false;
		}
		
		public override IEnumerator FetchThreeSixtyForItem (string id, Action<iThreeSixtyData> completeAction)
		{
			iThreeSixtyData data = new ThreeSixtyData("0", Interface.ResourceManager.Resources.Textures.Map360.Load());
			completeAction(data);
			yield return false;
		}
		
		public override iSceneData GetSceneDataForItem (string id)
		{
			// Random.Range(1,100) on ints yields 1 to 99. Even values pick GreenScene and odd
			// values pick RedScene, so repeated calls for the same id can differ.
			return new SceneData("0", UnityEngine.Random.Range(1,100)%2==0?"GreenScene":"RedScene");
		}
		
		public override iCubeData GetCubeData (string id)
		{
			return new CubeData(id, "Some Text " + id, Interface.ResourceManager.Resources.Textures.IconSample.Load());
		}
		
		/// <summary>
		/// Passes the data through unchanged and ignores the checker; the next two methods do the
		/// same.
		/// </summary>
		public override IEnumerator PrepareItemData (List<iItemData> data, Action<List<iItemData>> completeAction, DataAdapterProgressChecker progressChecker)
		{
			completeAction(data);
			yield return false;
		}
		
		public override IEnumerator PrepareArticleData (iArticleData data, Action<iArticleData> completeAction, DataAdapterProgressChecker progressChecker)
		{
			completeAction(data);
			yield return false;
		}
		
		public override IEnumerator PrepareThreeSixtyData (iThreeSixtyData data, Action<iThreeSixtyData> completeAction, DataAdapterProgressChecker progressChecker)
		{
			completeAction(data);
			yield return false;
		}
	}
}
