/*
 * Runs a free-mode bus stop. On Start it hides the park area, shows or hides the station,
 * registers this transform as a main target, spawns waiting passengers at random positions, and
 * turns the park area back on. Update then watches the park area until it reports success. At that
 * point it hides the post, starts the parked vehicle's BusRoadInfo walk, hides the area and
 * disables itself. MissionComplete only shows the post again.
 */
using UnityEngine;

public class GetOnAndOffBusFreemode : MonoBehaviour
{		
		
		public ParkArea parkAre;
		public int getOffPeopleNumber = 3;//玩家下车人数
		public int waitPeopleCount = 3;//等待上车人数

		private PeoplePrefabLoader peoplePrefabLoader;
		public PeoplePositions peoplePositions;
		
		public System.Collections.Generic.List<DancePeople> getOutList = new System.Collections.Generic.List<DancePeople> ();
		public System.Collections.Generic.List<DancePeople> getInList = new System.Collections.Generic.List<DancePeople> ();
		
		private BusRoadInfo info;
		private int nowindex;
		public bool haveBusStation = true;//是否有车站
		public GameObject busStation;//车站
		public GameObject busStationPost;//告示牌
		private bool DoOnce = true;
		public bool isActive = true;
		
		public void Start ()
		{
				MissionInit ();
				MissionStart ();
		}
		public void MissionInit()
		{
				// Hidden here and shown again at the end of MissionStart, so the area only goes
				// live once passengers exist.
				parkAre.gameObject.SetActive (false);		
				if (haveBusStation) {
						if (busStation != null) {
								busStation.SetActive (true);			
						}               
				} else {
						if (busStation != null) {
								busStation.SetActive (false);
						}
				}

		}
		public void MissionStart ()
		{
				CarParkGameRule.single.ingameMission.mainTarget.Add(transform);
				CarParkGameRule.single.GoTarget (gameObject);
				// Must be fetched before CreatePeople, which uses it for every spawn.
				peoplePrefabLoader = BusContainer.GetSington().peoplePrefabLoader;
				CreatePeople ();
				parkAre.gameObject.SetActive (true);
				isActive = true;
		}
		
		//创建乘客
		public void CreatePeople ()
		{
				getInList.Clear ();
				for (int i = 0; i < waitPeopleCount; i++) {
						DancePeople dp = (DancePeople)GameObject.Instantiate (peoplePrefabLoader.RandomDancePeoplePrefab ());
						Transform p = peoplePositions.RandomGetInPosition ();
						dp.transform.position = dp.GetGroundPosition (p.position);
						dp.transform.rotation = p.rotation;
						dp.SetIdleState (p);
						
						getInList.Add (dp);
				}
		}
		
		public void ParkOK (GameObject obj)
		{
				if (busStationPost != null) {
						busStationPost.SetActive (false);
				}
				// The parked object must carry a BusRoadInfo; the field keeps it.
				info = obj.GetComponent<BusRoadInfo> ();
				info.StartWalk ();
		}	
		
		void Update ()
		{
				if (isActive) {
						if (parkAre.succeed) {
								if (DoOnce) {
										DoOnce = false;
										// The park area's center target is taken to be the vehicle
										// that parked.
										ParkOK (parkAre.center.target.gameObject); 	
										parkAre.gameObject.SetActive (false);
										// Disabling the component stops Update, so this branch
										// runs only once.
										this.enabled = false;
								} 
						}                                          
				}
	
		}
		public void MissionComplete ()
		{
				if (busStationPost != null) {
						busStationPost.SetActive (true);
				}
		}
}
