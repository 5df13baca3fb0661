/*
 * Checks pieces in a round, from grow-in and a seven-second life through dragging, throwing and
 * dropping on slots, plus the Draggable cube of the harness scene. FirstPiece and PieceAndSlot
 * advance time until a suitable piece, or piece and slot, appears, and Drop turns a press on the
 * piece and a release over the slot into mouse commands. The tests read results back through
 * screen positions, object state and the printed log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Pieces in a round of scene 0, and the Draggable cube of scene 1.
/// </summary>
public class PieceTests : Scene
{
    /// <summary>
    /// Starts a round and returns the first piece spawned once the camera has arrived.
    /// </summary>
    DNAPiece FirstPiece()
    {
        // 17 seconds lets the intro reach the menu pose and 2.1 lets the camera reach the game
        // pose; the snapshot below then excludes any piece already present.
        Run("wait 17", "click Play", "wait 2.1");
        var earlier = Active<DNAPiece>();
        // 200 steps of 0.01 seconds give a new piece two seconds to appear.
        for (int frame = 0; frame < 200; frame++)
        {
            Run("wait 0.01");
            var spawned = Active<DNAPiece>().Except(earlier).FirstOrDefault();
            if (spawned != null)
                return spawned;
        }
        throw new Exception("no piece came");
    }

    /// <summary>
    /// Waits for a grown piece with no other piece near it on screen, and an open slot on
    /// screen that is not yet scored, of the same colour or of another.
    /// </summary>
    (DNAPiece, FixedDNA) PieceAndSlot(bool sameColour)
    {
        // Pieces spawned while the camera still moved are gone by then.
        Run("wait 17", "click Play", "wait 8");
        // Up to 120 half-second steps, a minute of play; a piece counts only when fully grown
        // (scale above 0.99) and at least 100 pixels from every other piece, and a slot only when
        // open, nearer than z 8 and more than 100 pixels from the left edge.
        for (int i = 0; i < 120; i++, Run("wait 0.5"))
            foreach (var piece in Active<DNAPiece>().Where(p => p.transform.localScale.x > 0.99f &&
                Active<DNAPiece>().All(o => o == p || (OnScreen(o) - OnScreen(p)).magnitude > 100)))
                foreach (var slot in Active<FixedDNA>().Where(s => !s.IsFilled && s.transform.position.z < 8 && OnScreen(s).x > 100))
                    if ((slot.ProteinType == piece.ProteinType) == sameColour)
                        return (piece, slot);
        throw new Exception("no piece and slot came");
    }

    string Drop(DNAPiece piece, FixedDNA slot)
    {
        string log = Run(Point(piece), "down", "wait 0.3");
        return log + Run(Point(slot), "up", "wait 0.5");
    }

    [Fact]
    public void PiecesSpawnInFrontOfCameraAndGrowIn()
    {
        var piece = FirstPiece();
        Assert.True(piece.transform.localScale.x < 0.1f);
        var screen = OnScreen(piece);
        Assert.InRange(screen.x, 0, Screen.width * 0.9f);
        Assert.InRange(screen.y, 0, Screen.height * 0.9f);
        Assert.True(Math.Abs(screen.z - 8) < 0.01f || Math.Abs(screen.z - 9) < 0.01f, "depth " + screen.z);
        Run("wait 1");
        Assert.Equal(1, piece.transform.localScale.x, 2);
        string log = Run("wait 30");
        Assert.Contains("[sound] Spawn_", log);
        int pieces = Engine.objects.Count(g => g.name == "DNA Piece(Clone)");
        // More spawn sounds than piece objects means at least one object served for more than one
        // spawn.
        Assert.True(pieces < log.Split("[sound] Spawn_").Length - 1);
    }

    [Fact]
    public void UntouchedPieceShrinksAwayAfterSevenSeconds()
    {
        var piece = FirstPiece();
        Run("wait 6.9");
        Assert.True(piece.gameObject.activeSelf);
        Run("wait 0.8");
        Assert.False(piece.gameObject.activeSelf);
    }

    [Fact]
    public void HeldPieceLivesSevenSecondsFromGrab()
    {
        var piece = FirstPiece();
        // The grab lands about 5 seconds after spawn; the 1 s hold and 5 s wait put the check 6 s
        // after the grab and past 7 s from spawn, and the 1.7 s below ends 7.7 s after the grab.
        Run("wait 5", Point(piece), "down", "wait 1", "up", "wait 5");
        Assert.True(piece.gameObject.activeSelf);
        Run("wait 1.7");
        Assert.False(piece.gameObject.activeSelf);
    }

    [Fact]
    public void DraggedPieceFollowsCursorTurnsAndIsThrown()
    {
        var piece = FirstPiece();
        var rotation = piece.transform.rotation;
        float depth = OnScreen(piece).z;
        Run(Point(piece), "down");
        Assert.Same(piece, InputManager.Main.currentlyDragged.DNAPiece);
        Run("mouse 1500 950", "wait 9");
        Assert.True(piece.gameObject.activeSelf);
        Near(new Vector3(1500, 950, depth), OnScreen(piece), 1);
        Assert.NotEqual(rotation.eulerAngles, piece.transform.rotation.eulerAngles);
        // Moving 200 pixels in 0.1 seconds before release gives the piece speed, which must carry
        // it over 100 more pixels to the right in the next 0.2 seconds.
        Run("mouse 1700 950", "wait 0.1", "up");
        float x = OnScreen(piece).x;
        Run("wait 0.2");
        Assert.True(OnScreen(piece).x > x + 100);
    }

    [Fact]
    public void PieceDroppedOnMatchingSlotFillsIt()
    {
        var (piece, slot) = PieceAndSlot(true);
        string log = Drop(piece, slot);
        Assert.True(slot.IsFilled);
        Assert.Equal("Opaque", slot.GetComponent<Renderer>().sharedMaterial.name);
        Assert.False(slot.GetComponent<Collider>().enabled);
        Assert.True(slot.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("[sound] Correct_snap", log);
        Assert.False(piece.gameObject.activeSelf);
    }

    [Fact]
    public void PieceOfOtherColourIsRefused()
    {
        var (piece, slot) = PieceAndSlot(false);
        Assert.Contains("Not Compatible!", Drop(piece, slot));
        Assert.False(slot.IsFilled);
        Assert.True(slot.GetComponent<Collider>().enabled);
        Assert.True(piece.gameObject.activeSelf);
    }

    [Fact]
    public void FilledSlotTakesNoOtherPiece()
    {
        var (piece, slot) = PieceAndSlot(true);
        Drop(piece, slot);
        var other = Active<DNAPiece>().First(p => (OnScreen(p) - OnScreen(slot)).magnitude > 100);
        string log = Drop(other, slot);
        Assert.DoesNotContain("Not Compatible!", log);
        Assert.DoesNotContain("Correct_snap", log);
        Assert.True(other.gameObject.activeSelf);
    }

    [Fact]
    public void DraggableCubeKeepsGrabPointUnderCursor()
    {
        Run("key L", "mouse 980 550", "down", "mouse 1200 700", "wait 0.5", "up");
        // The press at (980, 550) and the move to (1200, 700) are a shift of (220, 150); expecting
        // (1180, 690) means the cube's centre ends 20 pixels left of and 10 below the cursor, not
        // on it, at depth 10.
        Near(new Vector3(1180, 690, 10), OnScreen(Find("Draggable Cube").transform), 0.01f);
    }
}
