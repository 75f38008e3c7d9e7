// What the City holds for missions and jobs (CityScene.Build calls Build):
//   City/NA01, City/NC01          + MissionSpawn (a mission icon, MissionIcon(Clone), floats 20 above);
//                                 JobDispatcher: NA01 dispatches a Police and a Fire sign, NC01 a
//                                 CoastGuard and an Airport sign
//     Jobs/Job1..3                Job nodes (NA01: Police|Fire each; NC01: CoastGuard, Airport, both),
//                                 where the signs go: <Type>Sign(Clone) (LaunchMinigameOnClick, Stars)
//   JobController                 a sign prefab per JobType, indexed by ToIndex
//   UIMissionController           the icon, the mission menu MissionMenu(Clone) (Needs, Progress, Reward,
//                                 Exit) and the reward popup MissionReward(Clone) (Reward, Close)
//   MinifigFactory                the Plaza's, for the minifig rewards
//   UIRoot/Camera/Jobs            InitLaunchMinigame; a ShowMiniGamePopup button per job (Police, Fire...)
//   UIRoot/Camera/MinigamePopup   hidden: Grid/item0..2 (LaunchMinigameOnClick), Close (OnClosePopup)
//   UIRoot/Camera/Blur            hidden
using System;
using UnityEngine;

/// <summary>
/// The missions and the city jobs of the City scene.
/// </summary>
public static class CityMissions
{
	/// <summary>The playable jobs, each 1 shifted by its ToIndex.</summary>
	const int JobCount = 7;

	public static void Build(GameObject city)
	{
		JobType both = JobType.Police | JobType.Fire;
		Jobs(city, "NA01", new JobType[] { JobType.Police, JobType.Fire }, both, both, both);
		Jobs(city, "NC01", new JobType[] { JobType.CoastGuard, JobType.Airport }, JobType.CoastGuard, JobType.Airport, JobType.CoastGuard | JobType.Airport);

		GameObject[] signs = new GameObject[JobCount];
		GameObject icon, menu, reward;
		using (Engine.Prefabs())
		{
			for (int i = 0; i < signs.Length; i++)
			{
				signs[i] = Launcher(null, (JobType)(1 << i) + "Sign");
				signs[i].GetComponent<LaunchMinigameOnClick>().type = (JobType)(1 << i);
			}
			icon = Child(null, "MissionIcon", typeof(BoxCollider), typeof(ShowMissionProgressOnClick));
			GameObject stud = Child(null, "Stud");
			Child(stud, "Amount", typeof(UILabel));
			menu = Menu(stud);
			reward = Child(null, "MissionReward");
			UIMissionReward popup = reward.AddComponent<UIMissionReward>();
			popup.prefabStud = stud;
			popup.target = Child(reward, "Reward").transform;
			GameObject close = Child(reward, "Close", typeof(BoxCollider));
			close.AddComponent<DestroyTargetOnClick>().target = reward;
			popup.buttonIcon = Child(close, "Icon", typeof(UISprite)).GetComponent<UISprite>();
		}
		Child(null, "JobController").AddComponent<JobController>().signPrefabs = signs;
		UIMissionController missions = Child(null, "UIMissionController").AddComponent<UIMissionController>();
		missions.prefabIcon = icon;
		missions.prefabUI = menu;
		missions.prefabReward = reward;
		PlazaScene.CreateMinifigFactory();
		Picker(GameObject.FindWithTag("UIRoot").transform.Find("Camera").gameObject);
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = GarageScene.Child(parent, name);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>The neighborhood's mission spawn, the jobs its dispatcher deals (one sign each) and its Job nodes.</summary>
	static void Jobs(GameObject city, string id, JobType[] dispatched, params JobType[] nodes)
	{
		GameObject neighborhood = city.transform.Find(id).gameObject;
		neighborhood.AddComponent<MissionSpawn>();
		JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
		foreach (JobType type in dispatched)
		{
			dispatcher.jobType.Add(type);
			dispatcher.numberMissions.Add(1);
		}
		GameObject jobs = Child(neighborhood, "Jobs");
		jobs.transform.localPosition = Vector3.zero;
		for (int i = 0; i < nodes.Length; i++)
		{
			GameObject node = Child(jobs, "Job" + (i + 1));
			node.transform.localPosition = new Vector3(20f * i, 0f, 30f);
			node.AddComponent<Job>().availableJobs = nodes[i];
		}
	}

	static GameObject Launcher(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, typeof(BoxCollider));
		go.AddComponent<LaunchMinigameOnClick>().spriteDifficulty = Child(go, "Stars", typeof(UISprite)).GetComponent<UISprite>();
		return go;
	}

	/// <summary>The mission menu: a block per need (check box or tick, then the count and icon), the progress, the reward and the exit.</summary>
	static GameObject Menu(GameObject stud)
	{
		GameObject need = Child(null, "Need", typeof(UIPanel));
		GameObject check = Child(need, "Check");
		UISwap swap = need.AddComponent<UISwap>();
		swap.first = Child(check, "Box", typeof(UISprite));
		swap.second = Child(check, "Tick", typeof(UISprite));
		swap.second.SetActive(false);
		Child(Child(need, "Count", typeof(UILabel)), "Icon", typeof(UISlicedSprite));

		GameObject menu = Child(null, "MissionMenu");
		UIMission ui = menu.AddComponent<UIMission>();
		ui.prefab = need;
		ui.prefabStud = stud;
		ui.targetTab = Child(menu, "Needs");
		ui.progressMission = Child(menu, "Progress", typeof(UILabel)).GetComponent<UILabel>();
		ui.target3DModel = Child(menu, "Reward").transform;
		ui.minifigIcon = Child(menu, "MinifigIcon", typeof(UISprite));
		Child(menu, "Exit", typeof(BoxCollider)).AddComponent<DestroyTargetOnClick>().target = menu;
		return menu;
	}

	/// <summary>The job buttons and the hidden difficulty picker they open.</summary>
	static void Picker(GameObject camera)
	{
		GameObject jobs = Child(camera, "Jobs");
		InitLaunchMinigame init = jobs.AddComponent<InitLaunchMinigame>();
		init.blur = Child(camera, "Blur");
		init.blur.SetActive(false);
		init.miniGamePopup = Child(camera, "MinigamePopup");
		GameObject grid = Child(init.miniGamePopup, "Grid", typeof(UIGrid));
		for (int i = 0; i < 3; i++)
		{
			GameObject item = Launcher(grid, "item" + i);
			GameObject animation = Child(item, "Animation");
			Child(animation, "icon", typeof(UISprite));
			Child(animation, "iconBG", typeof(UISprite));
			item.SetActive(false);
		}
		UIButtonMessage close = Child(init.miniGamePopup, "Close", typeof(BoxCollider)).AddComponent<UIButtonMessage>();
		close.target = jobs;
		close.functionName = "OnClosePopup";
		init.miniGamePopup.SetActive(false);
		for (int i = 0; i < JobCount; i++)
		{
			Child(jobs, ((JobType)(1 << i)).ToString(), typeof(BoxCollider)).AddComponent<ShowMiniGamePopup>().type = (JobType)(1 << i);
		}
	}
}
