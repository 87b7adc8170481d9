/*
 * Smooths mesh vertex positions. laplacianFilter moves each vertex to the mean of its triangle
 * neighbours. hcFilter runs that step, then pulls each result back by a weighted mix of its own
 * and its neighbours' displacements.
 */
using UnityEngine;
using System.Collections.Generic;//Needed for Extended Functions - Need to return a list
public class SmoothFilter : MonoBehaviour 
{
	//Laplacian Filter 
	public static Vector3[] laplacianFilter(Vector3[] sv, int[] t)
	{
		Vector3[] destmesh = new Vector3[sv.Length];
		List<Vector3> aNV = new List<Vector3>();
		
		float sumX= 0, sumY = 0, sumZ = 0;
		
		for(int i =0; i < sv.Length; i++)
		{
			aNV = MeshUtils.findAdjacentNeighbors(sv, t, sv[i]);
			
			// A vertex with no neighbours keeps the default zero vector in the result, not its
			// input position.
			if(aNV.Count != 0)
			{
				sumX =0;
				sumY =0;
				sumZ =0;
				
				for(int j =0; j < aNV.Count; j++)
				{
					sumX += aNV[j].x;
					sumY += aNV[j].y;
					sumZ += aNV[j].z;
				}
								
				// Example: neighbours (0,0,0), (2,0,0) and (1,3,0) give (1,1,0).
				destmesh[i].x = (sumX)/ (aNV.Count);
				destmesh[i].y = (sumY)/ (aNV.Count);
				destmesh[i].z = (sumZ)/ (aNV.Count);
			}	
		}
		
		return destmesh;
	}

	//Improved Laplacian Smooth Filter. Alpha and Beta parameters also required Also pass previous vertices array
    public static Vector3[] hcFilter(Vector3[] sv, Vector3[] pv, int[] t, float alpha, float beta)
	{
		Vector3[] q = new Vector3[sv.Length];
		Vector3[] b = new Vector3[sv.Length];
		
		q = laplacianFilter(sv, t);
				
		for(int i = 0; i < q.Length; i++)
		{
			b[i].x = q[i].x - ((alpha * pv[i].x + (1 - alpha) * sv[i].x));
			b[i].y = q[i].y - ((alpha * pv[i].y + (1 - alpha) * sv[i].y));
			b[i].z = q[i].z - ((alpha * pv[i].z + (1 - alpha) * sv[i].z));
		}	
		
		List<int> adjVertIndexes = new List<int>();
		
		float sumX =0, sumY =0, sumZ =0;
		
		// Neighbour indices come from the input positions sv, and their b values are averaged;
		// every vertex needs a neighbour, since the count divides the weight.
		for(int i =0; i < b.Length; i++)
		{
			adjVertIndexes.Clear();
			adjVertIndexes = MeshUtils.findAdjacentNeighborIndexes(sv, t, sv[i]);
			
			sumX = 0;
			sumY = 0;
			sumZ = 0;
			
			for(int j =0; j < adjVertIndexes.Count; j++)
			{
				sumX += b[adjVertIndexes[j]].x;
				sumY += b[adjVertIndexes[j]].y;
				sumZ += b[adjVertIndexes[j]].z;
			}
			
			// Example: beta 0.5, b[i].x 0.2 and neighbour b.x values 0.4 and 0 give 0.1 + 0.25 ×
			// 0.4 = 0.2 subtracted.
			q[i].x = q[i].x - (beta * b[i].x + (1 - beta) / adjVertIndexes.Count * sumX);
			q[i].y = q[i].y - (beta * b[i].y + (1 - beta) / adjVertIndexes.Count * sumY);
			q[i].z = q[i].z - (beta * b[i].z + (1 - beta) / adjVertIndexes.Count * sumZ);
		}
		
		return q;
	}
}
