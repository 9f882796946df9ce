using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Utilities
{
	internal class PnTopologyUtilities
	{
		public static List<List<Interface>> GetRings(List<Interface> interfaceSubmodules)
		{
			if (interfaceSubmodules == null)
				throw new ArgumentNullException("interfaceSubmodules");
			// Full enumeration runs only after a quick check shows at least one loop; without a
			// loop null is returned, not an empty list.
			bool includesCore = IncludesRingCore(interfaceSubmodules);
			if (!includesCore)
			{
				return null;
			}
			ElementaryCycleSearcher ringSearcher = new ElementaryCycleSearcher(interfaceSubmodules);
			return ringSearcher.GetElementaryCycles();
		}

		private static bool AreConnectedInterfaces(Interface interfaceSubmodule1, Interface interfaceSubmodule2)
		{
			List<Interface> connectedInterfaceSubmodules = NavigationUtilities.GetConnectedInterfaces(interfaceSubmodule1);
			return connectedInterfaceSubmodules.Contains(interfaceSubmodule2);
		}

		#region RingCoreCheck
		private static bool IncludesRingCore(List<Interface> interfaceSubmodules)
		{
			// Both sets are shared across all start nodes so every interface and port is processed
			// at most once overall.
			HashSet<Interface> visitedNodes = new HashSet<Interface>();
			HashSet<Port> visitedPorts = new HashSet<Port>();
			foreach (Interface interfaceSubmodule in interfaceSubmodules)
			{
				if (!visitedNodes.Contains(interfaceSubmodule))
				{
					//Preparing alg for topology with ring ports (depth first search)
					bool hasInternalRing = IncludesRingInternalCore(interfaceSubmodules, interfaceSubmodule, visitedNodes, visitedPorts);
					if (hasInternalRing)
						return true;
				}
			}
			return false;
		}

		private static bool IncludesRingInternalCore(List<Interface> interfaceSubmodules, Interface startNode, HashSet<Interface> visitedNodes, HashSet<Port> visitedPorts)
		{
			Stack<Interface> nodeStack = new Stack<Interface>();
			nodeStack.Push(startNode);

			while (nodeStack.Count > 0)
			{
				Interface currentInterfaceSubmodule =  nodeStack.Pop();
				// Check for cyle: 1. Node already visited
				if (visitedNodes.Contains(currentInterfaceSubmodule))
				{
					// Reaching an already visited interface a second time means there are two
					// paths to it, which is taken as a loop.
					return true; // Cycle found
				}
				else
				{
					visitedNodes.Add(currentInterfaceSubmodule);
				}

				IList<Port> ports = currentInterfaceSubmodule.GetPorts();

				foreach (Port port in ports)
				{
					// Note: We do not have to process the ports we visited before because we come just after these ports from the partners of these ports.
					if (visitedPorts.Contains(port))
						continue;
					else
						visitedPorts.Add(port);

					// Array count can be at most 2
					List<Port> partnerPorts = port.GetPartnerPorts();

					if (partnerPorts == null)
					{
						continue;
					}
					foreach (Port partnerPort in partnerPorts)
					{
						visitedPorts.Add(partnerPort);

						Interface partnerInterfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(partnerPort);
						// We are only interested in interface submodules
						if (interfaceSubmodules.Contains(partnerInterfaceSubmodule))
						{
							nodeStack.Push(partnerInterfaceSubmodule);
						}
					}
				}
			}
			// No cycle found if loop is exited
			return false;
		}
		#endregion RingCoreCheck

		#region ElementarySearcher
		private class ElementaryCycleSearcher
		{
			private readonly Dictionary<string, Interface> m_CoreIdToInterfaceDict;
			private readonly SortedDictionary<string, List<string>> m_AdjacencyList; // Use sorted dictionary because tarjan algo is based on ordering of nodes
			private readonly HashSet<string> m_BlockedNodes;
			private readonly SortedDictionary<string, List<string>> m_B;

			public ElementaryCycleSearcher(List<Interface> interfaceSubmodules)
			{
				m_CoreIdToInterfaceDict = new Dictionary<string, Interface>();
				m_AdjacencyList = GetAdjacencyListOfGraph(interfaceSubmodules);
				m_B = new SortedDictionary<string, List<string>>();
				m_BlockedNodes = new HashSet<string>();
			}

			public List<List<Interface>> GetElementaryCycles()
			{
				ListOfList allElementaryCyles = new ListOfList(new List<List<string>>());
				Stack<string> stack = new Stack<string>();
				// Procedure of algorithm taken from the 1975 paper on finding all the elementary circuits of a directed graph
				// Note: This way of working with blocked nodes and computeSCC is a very good reordering of the steps in the original algorithm, the data stuctures used were changed,
				// because the authors of the paper have been verbose in describing them and did not show all details in the reference Tarjan algorithm.
				StronglyConnectedComponentsFinder sccComputer = new StronglyConnectedComponentsFinder(m_AdjacencyList);
				foreach (string leastCoreId in m_AdjacencyList.Keys)
				{
					// SCC of a strongly connected graph = graph itself -> 
					// Search for strongly connected component with least notde and continue search from there -> we will find it as a factor for the number of dimensions of the block.
					SortedDictionary<string, List<string>> sccWithLeastNode = sccComputer.GetStronglyConnectedComponent(leastCoreId);
					// A component of one node cannot hold a ring of two or more devices, so it is
					// skipped.
					if (sccWithLeastNode == null || sccWithLeastNode.Count <= 1)
					{
						continue;
					}
					// Block and B state from a previous start node is cleared for this component
					// before searching, as the search relies on starting unblocked.
					foreach(var node in sccWithLeastNode.Keys)
					{
						// Reset info about used nodes and remove strong bindings to other (possibly unused) nodes
						m_BlockedNodes.Remove(node);
						m_B.Remove(node);
					}

					FindElementaryCycles(leastCoreId, leastCoreId, new SortedGraphDictionary(sccWithLeastNode), stack, allElementaryCyles);
				}

				// To get only directed cyles.
				return RemoveDirectedCycles(allElementaryCyles);
			}

			private bool FindElementaryCycles(string currNodeCoreId, string startNodeCoreId, SortedGraphDictionary coreIdSccList, Stack<string> nodeStack, ListOfList listOfList)
			{
				bool hasCycle = false;

				nodeStack.Push(currNodeCoreId);
				m_BlockedNodes.Add(currNodeCoreId);
				for (int i = 0; i < coreIdSccList.GraphDictionary[currNodeCoreId].Count; i++)
				{
					string adjacentNode = coreIdSccList.GraphDictionary[currNodeCoreId][i];
					// Reaching the start node closes a circuit; the stack holds exactly the nodes
					// of the current path.
					if (adjacentNode == startNodeCoreId)
					{
						List<string> cycle = new List<string>();
						cycle.AddRange(nodeStack.ToArray());
						listOfList.ListInList.Add(cycle);
						hasCycle = true;
					}
					else if (!m_BlockedNodes.Contains(adjacentNode))
					{
						if (FindElementaryCycles(adjacentNode, startNodeCoreId, coreIdSccList, nodeStack, listOfList))
						{
							hasCycle = true;
						}
					}
				}

				// A node is unblocked only when a circuit passed through it; otherwise it stays
				// blocked and is recorded in the B list of each neighbour, so unblocking that
				// neighbour later releases it.
				if (hasCycle)
				{
					UnblockNode(currNodeCoreId);
				}
				else
				{
					for (int i = 0; i < coreIdSccList.GraphDictionary[currNodeCoreId].Count; i++)
					{
						string adjacentNode = coreIdSccList.GraphDictionary[currNodeCoreId][i];
						// Duplicate entries in B are avoided so each node is released once per
						// neighbour.
						if (m_B.ContainsKey(adjacentNode) && m_B[adjacentNode].Contains(currNodeCoreId))
						{
							//Nothing to do
						}
						else if (!m_B.ContainsKey(adjacentNode))
						{
							m_B.Add(adjacentNode, new List<string>() { currNodeCoreId});
						}
						else
						{
							m_B[adjacentNode].Add(currNodeCoreId);
						}
					}
				}
				nodeStack.Pop();
				return hasCycle;
			}

			private void UnblockNode(string nodeCoreId)
			{
				m_BlockedNodes.Remove(nodeCoreId);
				if (!m_B.ContainsKey(nodeCoreId))
				{
				}
				else
				{
					List<string> boundNodeList = m_B[nodeCoreId];
					// Each entry is removed before recursing so cyclic bindings cannot unblock
					// forever.
					while (boundNodeList.Count > 0)
					{
						string currentNodeCoreId = boundNodeList[0];
						boundNodeList.RemoveAt(0);
						if (m_BlockedNodes.Contains(currentNodeCoreId))
						{
							UnblockNode(currentNodeCoreId);
						}
					}
				}
			}

			private SortedDictionary<string, List<string>> GetAdjacencyListOfGraph(List<Interface> interfaceSubmodules)
			{
				// Needs sorting -> This solves also multiple paths problem 
				SortedDictionary<string, List<string>> graph = new SortedDictionary<string, List<string>>(); // Use core id because usage of interface slows alg because of comparer with look up of port, port itself

				foreach (Interface interfaceSubmodule in interfaceSubmodules)
				{
					string coreId = interfaceSubmodule.Id;
					// Duplicate interfaces in the input are added once; the dictionary also maps
					// ids back to interfaces for the result.
					if (m_CoreIdToInterfaceDict.ContainsKey(coreId))
						continue;

					m_CoreIdToInterfaceDict.Add(coreId, interfaceSubmodule);

					List<Interface> connectedInterfaces = NavigationUtilities.GetConnectedInterfaces(interfaceSubmodule);
					// Interfaces without any connection get no key in the graph.
					if (connectedInterfaces.Count == 0)
						continue;
					List<string> connectedCoreIds = new List<string>();
					foreach (Interface connectInterface in connectedInterfaces)
					{
						// Links to interfaces outside the given set are ignored, so only rings
						// among the given interfaces are found.
						if (!interfaceSubmodules.Contains(connectInterface))
							continue;
						connectedCoreIds.Add(connectInterface.Id);
					}
					graph.Add(coreId, connectedCoreIds);
				}
				return graph;
			}

			private List<List<Interface>> RemoveDirectedCycles(ListOfList elemCycleList)
			{
				List<List<string>> elemCycles = (List<List<string>>)elemCycleList.ListInList;

				List<List<string>> elemCycleListSorted = new List<List<string>>();
				List<List<Interface>> elemCycleListInterfaces;
				Dictionary<List<Interface>, int> directedCyclesInterconnDict;

				// If we want to find the cycles in the directed graph, we have to sort each cycle each time because we don't want to remove them
				foreach (var cycle in elemCycles)
				{
					List<string> copyOfCycle = new List<string>(cycle);
					// Sorting a copy makes a cycle and its reverse traversal compare equal, while
					// the unsorted cycle keeps the walking order for the result.
					copyOfCycle.Sort();
					elemCycleListSorted.Add(copyOfCycle);
				}
				//Remove identical "undirected cyles"
				for (int i = 0; i < elemCycles.Count; i++)
				{
					List<string> firstSortedCycle = elemCycleListSorted[i];
					for (int j = 0; j < i; j++)
					{
						List<string> secondSortedCycle = elemCycleListSorted[j];
						// Compare each element in the list
						if (firstSortedCycle.Count != secondSortedCycle.Count)
							continue;

						bool cyclesEqual = true;
						for (int l = 0; l < firstSortedCycle.Count; l++)
						{
							if (firstSortedCycle[l] != secondSortedCycle[l])
							{
								cyclesEqual = false;
								break;
							}	
						}
						if (cyclesEqual)
						{
							// Remove unsorted and sorted cycle at same time
							elemCycles.RemoveAt(i);
							// Both lists are shrunk at the same index so the sorted copy stays
							// aligned with its unsorted cycle; i is decremented because the next
							// cycle has moved into slot i.
							elemCycleListSorted.RemoveAt(i--);
							break;
						}
					}
				}

				// For our customers we give rightly ordered interface lists to the users
				elemCycleListInterfaces = new List<List<Interface>>();
				foreach (var cycle in elemCycles)
				{
					// The stack was copied top first, so each cycle lists nodes in reverse walking
					// order; adjacent entries are still connected neighbours.
					Interface firstIfFirstCycle = m_CoreIdToInterfaceDict[cycle[0]];
					List<Interface> cycleInterfaces = new List<Interface>();
					cycleInterfaces.Add(firstIfFirstCycle);
					for (int i = 1; i < cycle.Count; i++)
					{
						cycleInterfaces.Add(m_CoreIdToInterfaceDict[cycle[i]]);
					}
					elemCycleListInterfaces.Add(cycleInterfaces);
				}

				// Remove incorrect cycles with the knowledge of HW-Config network functionality.
				// Unfortunately we can not just check the edge case of just 2 interface submodules (incorrect topology but alg should detect them as a cycle). 
				// Reason: The blocks of HW-Config may still support such incorrect topologies and it has to support them.
				for (int i = 0; i < elemCycleListInterfaces.Count; i++)
				{
					List<Interface> currCycle = elemCycleListInterfaces[i];
					// A two-node cycle counts as a ring only when at least two port-to-port links
					// join the pair; a single link would otherwise show up as a ring A -> B -> A.
					if (currCycle.Count == 2) // Catch edge case: cycle with line suptopologies like 1 -> 2 -> 3 -> 1, it is actually a star extended topology which has been already detected -> we do not want to have duplicates
					{
						int numPortToPortConnections = 0;

						IList<Port> portsOfInterface = currCycle[0].GetPorts();
						foreach (Port port in portsOfInterface)
						{
							List<Port> partnerPorts = port.GetPartnerPorts();
							if (partnerPorts == null)
								continue;
							foreach (Port partnerPort in partnerPorts)
							{
								Interface connectedInterface = NavigationUtilities.GetInterfaceOfPort(partnerPort);
								if (connectedInterface.Id == currCycle[1].Id)
								{
									numPortToPortConnections++;
									if (numPortToPortConnections == 2)
									{
										break;
									}
								}
							}
							if(numPortToPortConnections == 2)
							{
								break;
							}
						}
						if (numPortToPortConnections < 2)
						{
							// The index steps back so the element shifted into slot i is checked
							// next.
							elemCycleListInterfaces.RemoveAt(i--);
						}
					}
					else
					{
						bool invalidLoopFound = false;
						for (int j = 0; j < currCycle.Count - 1; j++)
						{
							// Any missing link between consecutive nodes discards the whole cycle,
							// so checking stops at the first one.
							invalidLoopFound = !AreConnectedInterfaces(currCycle[j], currCycle[j + 1]);
							if (invalidLoopFound)
								break; // All errors are gathered together in the case of belonging to the same cycle search alg (no need to detect all errors -> Not a bug, it is a feature)
						}
						if(!invalidLoopFound) 
							invalidLoopFound = !AreConnectedInterfaces(currCycle[currCycle.Count - 1], currCycle[0]); // Handle cycle ends
						if (invalidLoopFound)
						{
							elemCycleListInterfaces.RemoveAt(i--);
						}
					}
				}

				// In former steps we cannot detect the multiple ports between interface submodules -> We can catch this detection here -> This leads to 100% correct detection (we searched over all possible edge combination).
				//    A
				//  ex|in
				//    B
				//  ex|in
				//    C
				//  ex|in
				//    A
				// A-B,A-B; A-B,B-C; A-B,C-A; A-C,B-C; A-C,C-A; B-C,C-A

				// It could be: A|B|C, so 2-3-1 combinations for the ports. So we have to remove all "supercycles".
				directedCyclesInterconnDict = new Dictionary<List<Interface>, int>();
				foreach (var cycle in elemCycleListInterfaces)
				{
					// The dictionary is keyed by list reference, so two equal cycles held in
					// different lists get separate entries.
					directedCyclesInterconnDict.Add(cycle, 1);

					int numConnections;
					for (int i = 0; i < cycle.Count - 1; i++)
					{
						Interface currInterface = cycle[i];
						Interface nextInterface = cycle[i + 1];

						// Segment of sub graph (without cycle ends)

						numConnections = GetNumPortInterconnections(currInterface, nextInterface);
						// This way we treat 2 devices with 3 ports as not supported
						if (cycle.Count > 2 && numConnections > 1)
						{
							// In longer cycles every parallel link multiplies the choices: links
							// of 2 and 3 on two segments give 2*3 = 6 rings.
							directedCyclesInterconnDict[cycle] *= numConnections;
						}
						else if (numConnections > 2)
						{
							// For a two-node cycle with n parallel links, each pair of links is
							// one ring: 3 links give 3*2/2 = 3 rings. With exactly 2 links the
							// factor stays 1.
							directedCyclesInterconnDict[cycle] = (numConnections * (numConnections - 1)) / 2;
						}
					}
					if (cycle.Count > 2)
					{
						// Cycle ends
						Interface cycleFirstInterface = cycle[cycle.Count - 1];
						Interface cycleLastInterface = cycle[0];

						numConnections = GetNumPortInterconnections(cycleFirstInterface, cycleLastInterface);
						if (numConnections > 1)
						{
							directedCyclesInterconnDict[cycle] *= numConnections;
						}
					}
				}
				// Remember list and remove several copies of identical cycles in list-> add identical list with possibility of n-1 to remove copies of p_n ports connections
				foreach (var kvPair in directedCyclesInterconnDict)
				{
					// The cycle is already in the list once, so factor minus one copies are
					// appended; a factor of 1 adds nothing.
					for (int i = 0; i < kvPair.Value - 1; i++)
					{
						elemCycleListInterfaces.Add(kvPair.Key);
					}
				}

				return elemCycleListInterfaces;
			}

			private int GetNumPortInterconnections(Interface interface1, Interface interface2)
			{
				List<Interface> conInterface1 = NavigationUtilities.GetConnectedInterfaces(interface1);
				int numConDirectInterconn = 0;
				for (int i = 0; i < conInterface1.Count; i++)
				{
					// Reference equality counts each returned connection to the same interface
					// object, so parallel cables are counted one by one.
					if (ReferenceEquals(conInterface1[i], interface2))
					{
						numConDirectInterconn ++;
					}
				}
				return numConDirectInterconn;
			}
		}

		#endregion ElementarySearcher

		#region SCCSearcher

		/// <summary>
		/// With all (which have to be) implemented finding algos for strongly connected components, tarjan is the most suitable and most importand, the most fastest one. It is possible to reduce the slow down caused from memry allocations with "again possible" recursions (stack frames) and precomputed results.
		/// </summary>
		private class StronglyConnectedComponentsFinder
		{
			private readonly Dictionary<string, int> m_LowLinks;
			private readonly Dictionary<string, int> m_Indices;
			private readonly Stack<string> m_NodeStack;
			private int m_CurrIndex;

			private readonly SortedDictionary<string, List<string>> m_AdjListOriginal;

			/// <summary>
			/// With one certain instance multiple components (subgraphs) of a large graph can be computed. However, you will lose with one certain instance the state of the last computation. However, there are nice optimizations for such use cases, for example if a lot of subgraphs will be checked.
			/// </summary>
			public StronglyConnectedComponentsFinder(SortedDictionary<string, List<string>> adjacencyList)
			{
				m_AdjListOriginal = adjacencyList;
				m_LowLinks = new Dictionary<string, int>();
				m_Indices = new Dictionary<string, int>();
				m_NodeStack = new Stack<string>();
			}

			/// <param name="coreId">will have the same SCC as the returned GraphDictionary if it is included in the original graph</param>
			public SortedDictionary<string, List<string>> GetStronglyConnectedComponent(string coreId)
			{
				// Clear state from former computations
				m_LowLinks.Clear();
				m_Indices.Clear();
				m_NodeStack.Clear();
				m_CurrIndex = 0;

				// The subgraph holds only ids not less than coreId, so the component returned is
				// the one around coreId in that reduced graph.
				SortedGraphDictionary subGraph = CreateSubGraph(coreId); // Tradeoff: No changes allowed in graph, but fast.

				ListOfList foundSCCs = new ListOfList(new List<List<string>>());
				foreach (var node in subGraph.GraphDictionary.Keys)
				{
					if (m_Indices.ContainsKey(node)) // Already visited
						continue;
					TarjanAlgorithm(node, subGraph, foundSCCs);
				}

				SortedDictionary<string, List<string>> strongConnectedComponent = null;
				foreach (List<string> strongConnectedComponentItem in foundSCCs.ListInList)
				{
					// Only the component holding coreId is returned; null when coreId has no
					// outgoing edge in the subgraph.
					if (strongConnectedComponentItem.Contains(coreId))
					{
						strongConnectedComponent = CreateGraphFromSCC(strongConnectedComponentItem, subGraph);
						break;
					}
				}
				return strongConnectedComponent;
			}

			private SortedDictionary<string, List<string>> CreateGraphFromSCC(List<string> scc, SortedGraphDictionary referenceGraph)
			{
				var graphDict = new SortedDictionary<string, List<string>>();
				foreach (var node in referenceGraph.GraphDictionary.Keys)
				{
					// Edges leaving the component are dropped so the circuit search stays inside
					// it.
					if (!scc.Contains(node))
						continue;
					List<string> connectedNodes = new List<string>();
					foreach (var conNode in referenceGraph.GraphDictionary[node])
					{
						if (scc.Contains(conNode))
						{
							connectedNodes.Add(conNode);
						} 
					}
					graphDict.Add(node, connectedNodes);
				}
				return graphDict;
			}

			private void TarjanAlgorithm(string coreId, SortedGraphDictionary adjList, ListOfList foundSCCs)
			{
				// Indices and low links are cleared per call, so entries are always added fresh
				// here; the update branch keeps repeated visits from throwing.
				if (m_Indices.ContainsKey(coreId))
				{
					m_Indices[coreId] = m_CurrIndex;
				} 
				else
				{
					m_Indices.Add(coreId, m_CurrIndex);
				}

				if (m_LowLinks.ContainsKey(coreId))
				{
					m_LowLinks[coreId] = m_CurrIndex;
				}
				else
				{
					m_LowLinks.Add(coreId, m_CurrIndex);
				}

				m_CurrIndex++;
				m_NodeStack.Push(coreId);

				List<string> connCoreIds = adjList.GraphDictionary[coreId];
				foreach (var currConnCoreId in connCoreIds)
				{
					if (!m_Indices.ContainsKey(currConnCoreId))
					{
						TarjanAlgorithm(currConnCoreId, adjList, foundSCCs);
						// After recursion the child's low link can lower ours, which joins both
						// into one component.
						m_LowLinks[coreId] = System.Math.Min(m_LowLinks[coreId], m_LowLinks[currConnCoreId]);
					}
					else if (m_NodeStack.Contains(currConnCoreId))
					{
						m_LowLinks[coreId] = System.Math.Min(m_LowLinks[coreId], m_Indices[currConnCoreId]);
					}
				}

				//SCC
				if (m_LowLinks[coreId] == m_Indices[coreId])
				{
					List<string> identifiedSCC = new List<string>();
					string topElement;
					do
					{
						topElement = m_NodeStack.Pop();
						identifiedSCC.Add(topElement);
					} while (topElement != coreId);

					foundSCCs.ListInList.Add(identifiedSCC);
				}
			}

			private SortedGraphDictionary CreateSubGraph(string coreId)
			{
				SortedGraphDictionary newGraph = new SortedGraphDictionary(new SortedDictionary<string, List<string>>()); 
				foreach (KeyValuePair<string, List<string>> kvNodeAndItsConnections in m_AdjListOriginal)
				{
					string node = kvNodeAndItsConnections.Key;
					List<string> connections = kvNodeAndItsConnections.Value;

					// Only nodes whose id is ordinally greater than or equal to the start id are
					// kept, so each ring is reported once, from its least node. Ordinal comparison
					// keeps this order consistent with the SortedDictionary default comparer.
					if (string.Compare(coreId, node, StringComparison.Ordinal) > 0) // Compare is culture-sensitive so we use StringComparison.Ordinal for performance optimize and no surprising behaviour when core ids containing language specific signs/characters
						continue;

					// Only core ids for in which are list are insered in which the core id is greater than the actual core id
					List<string> adjacentConnections = new List<string>();
					foreach (string conNode in connections)
					{
						if (string.Compare(coreId, conNode, StringComparison.Ordinal) > 0)
							continue;
						adjacentConnections.Add(conNode);
					}

					// A node left with no outgoing edge inside the subgraph is omitted, so a later
					// lookup of it as a neighbour would throw; Tarjan never recurses into ids that
					// are not keys.
					if (adjacentConnections.Count != 0)
					{
						newGraph.GraphDictionary.Add(node, adjacentConnections);
					}
				}
				return newGraph;
			}
		}
		#endregion SCCSearcher

	}
}
