/*
 * Builds meshes with Curvy spline maker components in scene1 and checks their vertex and triangle
 * counts, areas and UVs against the chosen extrusion and hollow settings. It also runs spline
 * followers, the road raycast menu commands and the cover's flying gift. Mesh building goes
 * through the harness menu command so that it runs the maker's own UpdateMesh, and every test
 * starts with a fresh world and a loaded scene.
 */
using System.IO;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SplineTests
{
	static T Map<T>(string name) where T : Component
	{
		World.Fresh();
		World.Load("scene1");
		return GameObject.Find(name).GetComponent<T>();
	}

	static Mesh Build(CurvySplineMeshMaker maker)
	{
		// Runs the maker's UpdateMesh menu entry through the harness and discards its text output.
		Program.Command("menu " + maker.name + " UpdateMesh", TextWriter.Null);
		return maker.targetMeshFilter.sharedMesh;
	}

	static float Area(Mesh mesh, int fromTriangle, int count)
	{
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		float area = 0;
		// Triangle k uses index entries 3k to 3k+2, so fromTriangle 96 with count 12 covers
		// entries 288 through 323. Each triangle adds half the magnitude of the cross product of
		// its two edge vectors.
		for (int i = fromTriangle * 3; i < (fromTriangle + count) * 3; i += 3)
			area += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude / 2;
		return area;
	}

	[Fact]
	public void RectangleMakerBuildsAHollowCappedTubeAlongItsSpline()
	{
		var maker = Map<CurvySplineRectangleMaker>("TunnelMaker");
		maker.Extrusion = MeshSegmentExtrusion.FixedF;
		// A fixed step of 0.25 in TF samples 0, 0.25, 0.5, 0.75 and 1.
		maker.ExtrusionParameter = 0.25f;
		maker.hollowShapePercent = new Vector2(0.5f, 0.5f);
		maker.textureUnitSize = new Vector2(2, 2);
		var mesh = Build(maker);
		// 5 sections of 6 points, outer and inner; 4 gaps of 12 triangles each, then a 12-triangle cap at each end.
		Assert.Equal(60, mesh.vertexCount);
		Assert.Equal(120, mesh.triangles.Length / 3);
		Assert.Equal(30f, Area(mesh, 96, 12), 2); // the 8x5 end less its 4x2.5 hole
		Assert.Equal(2.5f, mesh.uv[1].y, 3);
		Assert.Equal(0f, mesh.uv[0].x);

		// Without the hole, each of the 4 gaps still takes 12 triangles, so the caps start at
		// triangle 48. The first cap's 4 triangles cover the full 8x5 = 40.
		maker.hollowShapePercent = Vector2.zero;
		maker.mirrorDirection = CurvySplineRectangleMaker.MirrorDirection.Horizontal;
		mesh = Build(maker);
		Assert.Equal(30, mesh.vertexCount);
		Assert.Equal(40f, Area(mesh, 48, 4), 2);
	}

	[Fact]
	public void PlaneMakerFillsTheOutlineOnTheSidesItsNormalDirectionSays()
	{
		var maker = Map<CurvySplinePlaneMaker>("PlaneMaker");
		maker.Extrusion = MeshSegmentExtrusion.FixedF;
		// A step of 0.125 gives 9 samples and 9 outline vertices, filled by 7 triangles (a fan of
		// n−2).
		maker.ExtrusionParameter = 0.125f;
		maker.textureUnitSize = new Vector2(2, 4);
		var mesh = Build(maker);
		Assert.Equal(9, mesh.vertexCount);
		Assert.Equal(7, mesh.triangles.Length / 3);
		// UVs are the x and z positions divided by the texture unit size of 2 and 4.
		Assert.Equal(new Vector2(mesh.vertices[2].x / 2, mesh.vertices[2].z / 4), mesh.uv[2]);

		maker.normalDirection = NormalDirection.Both;
		mesh = Build(maker);
		// Both directions double the triangles. The back face starts at triangle 7 (index entries
		// 21–23) with the first triangle's winding reversed.
		Assert.Equal(14, mesh.triangles.Length / 3);
		Assert.Equal(new[] { 2, 1, 0 }, mesh.triangles[21..24]);
	}

	[Fact]
	public void SectionAndRoadMakersBuildTheirMeshes()
	{
		var section = Map<CurvySplineSectionAssetMaker>("SectionMaker");
		section.Extrusion = MeshSegmentExtrusion.FixedF;
		section.ExtrusionParameter = 0.5f;
		section.preViewDistance = 0;
		section.mirrorX = true;
		section.hollowShapePercent = new Vector3(0.5f, 0.5f, 0.5f);
		section.hollowShapeCapFlag = true;
		section.uvMode = SectionHorizontalUvMode.FixLength;
		section.uvUnitLength = 4;
		var mesh = Build(section);
		// 3 points, their 3 inner copies reversed and the first again; 2 cap quads.
		Assert.Equal(7, mesh.vertexCount);
		Assert.Equal(4, mesh.triangles.Length / 3);
		// mirrorX puts the third vertex at x = −1.
		Assert.Equal(-1f, mesh.vertices[2].x, 3);
		float length = section.targetCurvySpline.Length;
		// With FixLength and a unit of 4, uv[0].x = length/4 + (4−length)/8; for example, a length
		// of 8 gives 2 − 0.5 = 1.5. A tile value of 2 divides the unit to 2. The tile value is set
		// back to 1 afterwards because the maker is reused.
		Assert.Equal(length / 4 + (4 - length) / 8, mesh.uv[0].x, 3);
		section.uvTileValue = 2;
		Assert.Equal(length / 2 + (2 - length) / 4, Build(section).uv[0].x, 3);
		section.uvTileValue = 1;
		// The first vertex is repeated at the end to close the outline.
		Assert.Equal(mesh.vertices[0], mesh.vertices[6]);

		section.preViewDistance = 2;
		mesh = Build(section);
		// A preview distance of 2 adds a second ring of 7 vertices 2 units further along z.
		Assert.Equal(14, mesh.vertexCount);
		Assert.Equal(2f, mesh.vertices[7].z - mesh.vertices[0].z, 3);

		var road = GameObject.Find("RoadMaker").GetComponent<CurvySplineRoadMaker>();
		road.textureUnitSize = new Vector2(3, 6);
		mesh = Build(road);
		int samples = road.meshSegmentPointTfs.Count;
		Assert.True(samples > 4);
		// Each sample gives two edge vertices and each gap two triangles.
		Assert.Equal(2 * samples, mesh.vertexCount);
		Assert.Equal(2 * (samples - 1), mesh.triangles.Length / 3);
		// The road is 12 wide, so with a unit of 6 the second edge vertex has uv.y 2, and uv.x
		// runs along the length divided by 3.
		Assert.Equal(12f, (mesh.vertices[1] - mesh.vertices[0]).magnitude, 3);
		Assert.Equal(new Vector2(0, 2), mesh.uv[1]);
		Assert.Equal((mesh.vertices[2] - mesh.vertices[0]).magnitude / 3, mesh.uv[2].x, 3);
		Assert.True(mesh.normals[0].y > 0.99f);
	}

	[Fact]
	public void FollowersMoveAlongTheirSplinesAndEndTheLap()
	{
		var item = Map<ItemFollowSpline>("SplineItem");
		var plane = GameObject.Find("FlyItem").GetComponent<FlyFollowSpline>();
		int itemLaps = 0, planeEnds = 0;
		item.overEvents.AddListener(() => itemLaps++);
		plane.overEvents.AddListener(() => planeEnds++);
		// After 1 s the item has covered 10 units and the plane 20, and the item sits on the
		// spline point for its TF.
		EngineLoop.Run(1f);
		Assert.Equal(10f, item.TF * item.Spline.Length, 0.5f);
		Assert.Equal(20f, plane.TF * plane.Spline.Length, 1f);
		Assert.True((CurvySplineAdapter.WorldPosition(item.Spline, item.TF) - item.transform.position).magnitude < 0.01f);

		Time.timeScale = 0; // the item runs in unscaled time, the plane stops
		// With time scale 0 the item still moves on unscaled time, from 10 to 20 units, while the
		// plane holds at 20.
		EngineLoop.Run(1f);
		Assert.Equal(20f, item.TF * item.Spline.Length, 0.5f);
		Assert.Equal(20f, plane.TF * plane.Spline.Length, 1f);
		Time.timeScale = 1;
		// Length/10 s is more than the item's remaining distance, so it finishes one lap and
		// stops. Length/20 s likewise carries the plane past its end once.
		EngineLoop.Run(item.Spline.Length / 10);
		Assert.Equal(1, itemLaps);
		Assert.False(item.isMoving);
		EngineLoop.Run(plane.Spline.Length / 20);
		Assert.Equal(1, planeEnds);

		var road = GameObject.Find("ToolRoadSpline").GetComponent<CurvySpline>();
		// raycast leaves the spline object at y = 0. After one control point is raised 4 m,
		// raycastAll drops every control point to y = 0.1.
		Program.Command("menu ToolRoadSpline raycast", TextWriter.Null);
		Assert.Equal(0f, road.transform.position.y, 3);
		road.ControlPoints[1].transform.position += Vector3.up * 4;
		Program.Command("menu ToolRoadSpline raycastAll", TextWriter.Null);
		Assert.All(road.ControlPoints, cp => Assert.Equal(0.1f, cp.transform.position.y, 3));
	}

	[Fact]
	public void FlyingGiftOffersAVideoAndRewardsOnlyAWatchedOne()
	{
		World.Fresh();
		World.Load("Cover");
		MasterAudio.StartPlaylist("Cover");
		Assert.Null(GameObject.Find("FlyingGift"));
		// The gift appears only after 121 s on the cover and switches the playlist to GIFT.
		EngineLoop.Run(121f);
		Assert.True(GameObject.Find("FlyingGift"));
		Assert.Equal("GIFT", MasterAudio.OnlyPlaylistController.PlaylistName);

		// Opening the gift freezes time. Without fill, watching shows "No Ad Available", and OK
		// restores the time scale to 1.
		EventSystem.Tap(GameObject.Find("FlyingGift"));
		EngineLoop.Run(0.2f);
		Assert.Equal(0f, Time.timeScale);
		EventSystem.Tap(GameObject.Find("GiftWatchButton"));
		EngineLoop.Run(0.2f);
		var screen = new StringWriter();
		Program.Command("screen", screen);
		Assert.Contains("GiftTitle: No Ad Available", screen.ToString());
		EventSystem.Tap(GameObject.Find("GiftOKButton"));
		Assert.Equal(1f, Time.timeScale);

		int lives = Main.Sington().GetUserData().gamePP;
		// With fill, one watched video adds one to gamePP, removes the gift and its dialog,
		// restores time and returns the playlist to Cover.
		IronSource.FillForTest(true, false);
		EventSystem.Tap(GameObject.Find("FlyingGift"));
		EngineLoop.Run(0.2f);
		EventSystem.Tap(GameObject.Find("GiftWatchButton"));
		EngineLoop.Run(0.2f);
		Assert.Equal(lives + 1, Main.Sington().GetUserData().gamePP);
		Assert.Null(GameObject.Find("FlyingGift"));
		Assert.Null(GameObject.Find("DialogPanel_FlyReward"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
	}

	[Fact]
	public void MakersSampleAtEveryControlPointAndRefuseABadRange()
	{
		var maker = Map<CurvySplineRoadMaker>("RoadMaker");
		var spline = maker.targetCurvySpline;
		Build(maker);
		foreach (var cp in spline.ControlPoints)
			Assert.Contains(maker.meshSegmentPointTfs, tf => Mathf.Abs(tf - cp.Distance / spline.Length) < 1e-4f);

		maker.Extrusion = MeshSegmentExtrusion.FixedDistance;
		// A step of a quarter of the length gives 5 samples and 10 vertices.
		maker.ExtrusionParameter = spline.Length / 4;
		var mesh = Build(maker);
		Assert.Equal(10, mesh.vertexCount);

		// FromTF above ToTF, and a zero extrusion step, both leave the maker holding the same mesh
		// object. The zero step also empties the sample list.
		maker.FromTF = 0.6f;
		maker.ToTF = 0.4f;
		Assert.Same(mesh, Build(maker));
		maker.ToTF = 1;
		maker.ExtrusionParameter = 0;
		Assert.Same(mesh, Build(maker));
		Assert.Empty(maker.meshSegmentPointTfs);
	}
}
