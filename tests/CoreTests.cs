// A level played through, with the game's own managers, locks, paths and dialogs, in a level scene of the example.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through its own managers and the Host clock. It then checks lock
/// state, texts, active panels or Host.Logs.
/// </summary>
public class CoreTests : GameTest
{
	[Fact]
	public void MissionCompletedUnlocksTheNextLevel()
	{
		OpenLevel("Chapter1", 1, 1);
		// Opening level 1-1 leaves level 1-2 locked. Calling MissionCompleted directly, with no
		// walking, must be enough to open it.
		Assert.True(LevelLockManager.IsLock(1, 2));

		LevelManager.Instance.MissionCompleted();

		Assert.False(LevelLockManager.IsLock(1, 2));
		Assert.True(Active("PanelMissionCompleted"));
		Assert.Equal("Stage 1 Clear!", TextOf("PanelMissionCompleted"));
	}

	[Fact]
	public void APathFollowsLinkedRoadsAndNoneLeadsToAnUnreachableNode()
	{
		OpenLevel("Chapter1", 1, 1);
		Host.RunSeconds(1.5f);
		// The path search is given only the nodes of RoadA and RoadB, so it can use no other node.
		var nodes = new List<GameObject>(RoadManager.Instance.GetNodesInRoad(Find("RoadA")));
		nodes.AddRange(RoadManager.Instance.GetNodesInRoad(Find("RoadB")));
		GameObject from = PlayerManager.Instance.nodeInPlayer();

		List<GameObject> path = RoadManager.Instance.FindNodePath(from, Find("NodeGoal"), nodes);

		Assert.Equal(from, path[0]);
		Assert.Equal(Find("NodeGoal"), path.Last());
		// Every step must span one unit, to two decimal places, so the path moves between
		// neighbouring blocks. For example, (0,0,0) to (1,0,0) has magnitude 1, while a diagonal
		// jump of about 1.41 fails.
		for (int i = 1; i < path.Count; i++)
			Assert.Equal(1f, (path[i].transform.position - path[i - 1].transform.position).magnitude, 2);
		// A second search must return a new list, not the same object as the first result.
		Assert.NotSame(path, RoadManager.Instance.FindNodePath(from, Find("NodeGoal"), nodes));
		// An unreachable target gives null rather than an empty list.
		Assert.Null(RoadManager.Instance.FindNodePath(from, Find("NodeHigh"), nodes));
	}

	[Fact]
	public void LocksOpenAsLevelsAreCompletedApartInDreamAndReality()
	{
		// No level is opened here. In chapter 2, level 1 starts open and level 2 starts locked.
		Assert.False(LevelLockManager.IsLock(2, 1));
		Assert.True(LevelLockManager.IsLock(2, 2));

		LevelLockManager.Completed(2, 1);

		Assert.False(LevelLockManager.IsLock(2, 2));
		Assert.True(LevelLockManager.IsLock(2, 3));
		// With IsDream set, 2-2 reads as locked again, so the completion recorded above counts
		// only for reality's locks.
		SceneManager.Instance.IsDream = true;
		Assert.True(LevelLockManager.IsLock(2, 2));
	}

	[Fact]
	public void TheMoveCountRunsOutIntoTheFailedMovePanel()
	{
		OpenLevel("Chapter1", 1, 2);
		RoadManager roads = RoadManager.Instance;
		// Counts down from totalMovements, so the label reads "0" without the failed panel. For
		// example, with 5 moves, five calls bring the label to zero.
		for (int moves = roads.totalMovements; moves > 0; moves--)
			roads.DecreaseTotalMovements();
		Assert.Equal("0", TextOf("TextMoves"));
		Assert.False(Active("PanelFailedMove"));

		// One more move past zero, plus a second of frames, is what brings up PanelFailedMove.
		roads.DecreaseTotalMovements();
		Host.RunSeconds(1);

		Assert.True(Active("PanelFailedMove"));
	}

	[Fact]
	public void ADialogSequencePlaysInOrderAndUnblocksTouchOnRoadsAfterIt()
	{
		OpenLevel("Chapter1", 1, 1);
		DialogManager dialogs = DialogManager.Instance;
		// ResetDialog comes first and the block flag is set true after it. This lets the test see
		// dialog 1041 keep the flag set while it plays and clear it afterwards.
		dialogs.ResetDialog();
		dialogs.isBlockTouchRoadWhileDialog = true;

		dialogs.Dialog(1041);
		Host.RunSeconds(2);
		Assert.Equal("Tap a block to walk there.", TextOf("God"));
		Assert.True(dialogs.isBlockTouchRoadWhileDialog);
		Host.RunSeconds(10);

		// Keeps only the log lines of sequence 1041, in the order they were written.
		var said = Host.Logs.Where(l => l.StartsWith("Dialog 1041")).ToArray();
		// Splitting on space and colon puts the teller at index 2. For example, "Dialog 1041 God:
		// Tap" gives "Dialog", "1041", "God", "", "Tap".
		Assert.Equal(new[] { "God", "Player", "God" }, said.Select(l => l.Split(' ', ':')[2]));
		Assert.False(dialogs.isBlockTouchRoadWhileDialog);
	}
}
