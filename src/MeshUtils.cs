/*
 * Finds the triangle neighbours of a mesh position from raw vertex and index arrays, treating all
 * vertices at approximately that position as one point so split seam vertices merge. Both finders
 * scan every vertex, and for each match they scan every triangle. They collect the other two
 * corners of each triangle that contains the match and drop corners whose position is already
 * listed. One returns positions, the other the index of the first vertex found at each distinct
 * position, and SmoothFilter calls them once per vertex.
 */
using UnityEngine;
using System.Collections.Generic;
public class MeshUtils : MonoBehaviour 
{

	//return a list of adjacent vertices of a specific vertex
	public static List<Vector3> findAdjacentNeighbors(Vector3[] v, int[] t, Vector3 vertex)
	{
		List<Vector3> adjacentV = new List<Vector3>();

		//keep list of checked triangles
		List<int> checkedTriangles = new List<int>();
		int count = 0;

		for(int i = 0; i < v.Length; i++)
		{
			int neighborOne=0, neighborTwo=0;
            bool contains = false;

			// Example: triangles {0,1,2, 2,1,3} with vertex equal to v[1] give v[0] and v[2] from
			// the first triangle, then only v[3] from the second, since v[2] is already listed.
			if(Mathf.Approximately(vertex.x, v[i].x) && Mathf.Approximately(vertex.y, v[i].y) && Mathf.Approximately(vertex.z, v[i].z))
			{
				// t is read in groups of three, so its length must be a multiple of three or
				// t[j+1] and t[j+2] run past the end.
				for(int j =0; j < t.Length; j+=3)
				{
					// checkedTriangles is keyed by a triangle's first slot j and shared across all
					// matching vertices, so a triangle reached again through another vertex at the
					// same position is skipped.
					if(!checkedTriangles.Contains(j))
					{
			       		neighborOne = neighborTwo = 0; 
						contains = false;

			            if(i == t[j])
			            {
			                neighborOne = t[j+1];
			                neighborTwo = t[j+2];
			                contains = true;
			                
			            }
			            
			            if(i == t[j+1])
			            {
			                neighborOne = t[j];
			                neighborTwo = t[j+2];
			                contains = true;
			                	
			            }
			            
			            if(i == t[j+2])
			            {
			                neighborOne = t[j];
			                neighborTwo = t[j+1];
			                contains = true;
		
			            }

			        	count ++;
			                            
			            if(contains)
			            {
			               checkedTriangles.Add(j);

			                //add to list - check doublicates
			                if(!isVertexExist(adjacentV, v[neighborOne]))
			                    adjacentV.Add(v[neighborOne]);
			                    
			                if(!isVertexExist(adjacentV, v[neighborTwo]))
			                    adjacentV.Add(v[neighborTwo]);

			                contains = false;
			            }
			        }
				}
			}
			
		}

		return adjacentV;
	}

	 //return a list of adjacent vertices of a specific vertex
	public static List<int> findAdjacentNeighborIndexes(Vector3[] v, int[] t, Vector3 vertex)
	{
		
		// adjacentV2 holds positions so duplicates are tested by position, while adjacentV stores
		// the first index seen at each position; the example above returns 0, 2, 3.
		List<int> adjacentV = new List<int>();
		List<Vector3> adjacentV2 = new List<Vector3>();

		//keep list of checked triangles
		List<int> checkedTriangles = new List<int>();
		int count = 0;

		for(int i = 0; i < v.Length; i++)
		{
			int neighborOne=0, neighborTwo=0;
            bool contains = false;

			if(Mathf.Approximately(vertex.x, v[i].x) && Mathf.Approximately(vertex.y, v[i].y) && Mathf.Approximately(vertex.z, v[i].z))
			{
				for(int j =0; j < t.Length; j+=3)
				{
					if(!checkedTriangles.Contains(j))
					{
			       		neighborOne = neighborTwo = 0; 
						contains = false;

			            if(i == t[j])
			            {
			                neighborOne = t[j+1];
			                neighborTwo = t[j+2];
			                contains = true;
			                
			            }
			            
			            if(i == t[j+1])
			            {
			                neighborOne = t[j];
			                neighborTwo = t[j+2];
			                contains = true;
			                	
			            }
			            
			            if(i == t[j+2])
			            {
			                neighborOne = t[j];
			                neighborTwo = t[j+1];
			                contains = true;
		
			            }

			        	count ++;
			                            
			            if(contains)
			            {
			               checkedTriangles.Add(j);

			                //add to list - check doublicates
			                if(!isVertexExist(adjacentV2, v[neighborOne]))
                            {
			                    adjacentV2.Add(v[neighborOne]);
			                    adjacentV.Add(neighborOne);
			                }

			                if(!isVertexExist(adjacentV2, v[neighborTwo]))
                            {
			                    adjacentV2.Add(v[neighborTwo]);
			                    adjacentV.Add(neighborTwo);
		                    }

			                contains = false;
			            }
			        }
				}
			}
		}

		return adjacentV;
	}

	/// <summary>
	/// Linear scan with per-axis Mathf.Approximately that stops at the first match.
	/// </summary>
	static bool isVertexExist(List<Vector3> adjacentV, Vector3 v)
	{
		bool returnValue = false;

		foreach(Vector3 aV in adjacentV)
		{
			if(Mathf.Approximately(aV.x, v.x) && Mathf.Approximately(aV.y, v.y) && Mathf.Approximately(aV.z, v.z))
			{
			  	returnValue = true; 
			  	break;
			 }
		}
		
		return returnValue;
	}
}
