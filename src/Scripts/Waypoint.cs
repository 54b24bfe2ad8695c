using UnityEngine;
using System.Collections.Generic;

public class Waypoint : MonoBehaviour {
	
	public enum WaypointType { Default, Planet, Rotation }
	
	public WaypointType type = WaypointType.Default;
	[HideInInspector]
	public Planet planet;
	
	//Links set in the scene: the waypoints a ship can fly to from here
	public Waypoint[] connectedWaypoints = new Waypoint[0];
	//The next waypoint round a planet's orbit ring
	public Waypoint nextWaypoint;
	
	public bool dangerous = false;
	public float blackHoleRange = 2f;
	
	public Planet GetPlanet () {
		return planet;
	}
	
	public Waypoint GetNextWaypoint () {
		return nextWaypoint;
	}
	
	public void CheckForBlackHoles () {
		GameObject blackHole = GameObject.Find("BlackHole");
		if(blackHole == null) return;
		
		foreach(Waypoint w in connectedWaypoints) {
			if(Vector3.Distance(w.transform.position, blackHole.transform.position) < blackHoleRange) {
				w.dangerous = true;
			}
		}
	}
	
	public List<Planet> GetConnectedPlanets () {
		return ConnectedPlanets(false);
	}
	
	public List<Planet> GetConnectedPlanetsWithoutDanger () {
		return ConnectedPlanets(true);
	}
	
	//Planets one hop away: reached through default waypoints only
	List<Planet> ConnectedPlanets (bool avoidDanger) {
		List<Planet> planets = new List<Planet>();
		List<Waypoint> visited = new List<Waypoint>{this};
		Queue<Waypoint> open = new Queue<Waypoint>();
		open.Enqueue(this);
		while(open.Count > 0) {
			foreach(Waypoint w in open.Dequeue().connectedWaypoints) {
				if(w == null || visited.Contains(w) || (avoidDanger && w.dangerous)) continue;
				visited.Add(w);
				if(w.type == WaypointType.Planet) {
					if(w.planet != null && !planets.Contains(w.planet)) planets.Add(w.planet);
				}
				else if(w.type == WaypointType.Default) {
					open.Enqueue(w);
				}
			}
		}
		return planets;
	}
	
	//Shortest route to the target: the nearest waypoint on top, the target at the bottom
	public Stack<Waypoint> GetPathWaypoint (Waypoint target) {
		Stack<Waypoint> path = new Stack<Waypoint>();
		List<Waypoint> route = Route(target);
		for(int i = route.Count - 1; i > 0; i--) {
			path.Push(route[i]);
		}
		if(path.Count == 0) path.Push(target);
		return path;
	}
	
	//The planets on the route to the target: the first planet on the way on top
	public Stack<Waypoint> GetPathWaypointIncludingPlanets (Waypoint target) {
		Stack<Waypoint> path = new Stack<Waypoint>();
		List<Waypoint> route = Route(target);
		for(int i = route.Count - 1; i > 0; i--) {
			if(route[i].type == WaypointType.Planet) path.Push(route[i]);
		}
		if(path.Count == 0) path.Push(target);
		return path;
	}
	
	//Dijkstra over the linked waypoints; the route starts here and ends at the target, or is empty
	List<Waypoint> Route (Waypoint target) {
		Dictionary<Waypoint, float> dist = new Dictionary<Waypoint, float>();
		Dictionary<Waypoint, Waypoint> from = new Dictionary<Waypoint, Waypoint>();
		List<Waypoint> open = new List<Waypoint>{this};
		dist[this] = 0;
		while(open.Count > 0) {
			Waypoint current = open[0];
			foreach(Waypoint w in open) {
				if(dist[w] < dist[current]) current = w;
			}
			open.Remove(current);
			if(current == target) break;
			foreach(Waypoint w in current.connectedWaypoints) {
				if(w == null || w.type == WaypointType.Rotation) continue;
				float d = dist[current] + Vector3.Distance(current.transform.position, w.transform.position);
				if(!dist.ContainsKey(w) || d < dist[w]) {
					if(!dist.ContainsKey(w)) open.Add(w);
					dist[w] = d;
					from[w] = current;
				}
			}
		}
		
		List<Waypoint> route = new List<Waypoint>();
		if(!dist.ContainsKey(target)) return route;
		for(Waypoint w = target; w != this; w = from[w]) {
			route.Insert(0, w);
		}
		route.Insert(0, this);
		return route;
	}
}
