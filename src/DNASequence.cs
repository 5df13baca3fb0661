/*
 * One segment of the helix, holding FixedDNA children in side-by-side pairs. Initialize colours
 * each pair with complementary colours and may open either side as a slot; AddPiece flies a
 * matching piece into an open slot. In Update, once the world z passes 10 each open slot costs 10
 * hp, and past 50 the segment is recycled and a replacement requested.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DNASequence : BaseBehaviour
{
    List<FixedDNA> proteins;
    bool hasScoreAcounted = false;

    public bool IsActive { get; set; }


    public void Initialize(bool isFilled)
    {
        // The list is read again on every Initialize, and SetupColors reads items in pairs, so the
        // child count must be even.
        proteins = GetAllSubcomponents<FixedDNA>();
        hasScoreAcounted = false;
        SetupColors(isFilled);
        IsActive = true;
        gameObject.SetActive(true);
    }

    public void AddPiece(FixedDNA slot, DNAPiece toAdd)
    {
        // A mismatched piece is only logged and stays where it was released.
        if (slot.ProteinType != toAdd.ProteinType)
        {
            Debug.Log("Not Compatible!");
            return;
        }
        toAdd.transform.DOScale(0.4f, 0.6f);
        toAdd.transform.DOMove(slot.RefWorldPivot.position, 0.2f).SetEase(Ease.InOutBack).OnComplete(
            () =>
            {
                // Duration 0 removes the piece at once when it reaches the pivot, just before the
                // slot turns opaque.
                toAdd.DestroyPiece(0);
                slot.OnAssigment();
               
            });
        toAdd.transform.DORotate(slot.RefWorldPivot.rotation.eulerAngles, 0.2f);
    }

    Tuple<Color, Color> GetRandomColorPair(int pair)
    {
        switch (pair)
        {
            case 0:
                return new Tuple<Color, Color>(Constants.BLUE, Constants.GREEN);
            case 1:
                return new Tuple<Color, Color>(Constants.GREEN, Constants.BLUE);
            case 2:
                return new Tuple<Color, Color>(Constants.YELLOW, Constants.RED);
            case 3:
                return new Tuple<Color, Color>(Constants.RED, Constants.YELLOW);
        }
        // Only reached for a pair index outside 0 to 3, which SetupColors never passes.
        return null;
    }


    ProteinType GetProteinType(Color color)
    {
        if (color == Constants.BLUE)
            return ProteinType.Blue;
        if (color == Constants.YELLOW)
            return ProteinType.Yellow;
        if (color == Constants.RED)
            return ProteinType.Red;
        if (color == Constants.GREEN)
            return ProteinType.Green;
        // A colour that matches none of the constants falls back to Yellow.
        return ProteinType.Yellow;
    }
    
    void SetupColors(bool isFilled)
    {
        for (int i = 0; i < proteins.Count; i += 2)
        {
            // Pairs are blue with green or yellow with red, in either order.
            var pair = GetRandomColorPair(UnityEngine.Random.Range(0, 4));
            bool isSlot = false;
            if (!isFilled)
            {
                // Random.Range(0, 11) gives 0 to 10; values 6 to 10 open the slot, about 5 in 11.
                var between = UnityEngine.Random.Range(0, 11);
                // Each side rolls separately, so a pair can have zero, one or two open slots;
                // filled sequences always pass false.
                isSlot = false;
                if (between > 5)
                    isSlot = true;
            }
            proteins[i].Initialize(pair.Item1, isSlot, GetProteinType(pair.Item1));
            if (!isFilled)
            {
                var between = UnityEngine.Random.Range(0, 11);
                isSlot = false;
                if (between > 5)
                    isSlot = true;
            }
            proteins[i + 1].Initialize(pair.Item2, isSlot, GetProteinType(pair.Item2));
        }
    }

    public void Destroy()
    {
        // The replacement is requested while this sequence is still active, so the pool cannot
        // hand this same object back.
        DNAController.Main.CreateDNASeq(false);
        gameObject.SetActive(false);
        IsActive = false;
    }

    void ComputeScore()
    {
        if (hasScoreAcounted)
            return;
        // The flag is cleared only in Initialize, so damage is taken once per use; three open
        // slots cost 30 hp.
        hasScoreAcounted = true;
        int openSlots = 0;
        foreach(var protein in proteins)
        {
            if (!protein.IsFilled)
                openSlots+=1;
        }
        ScoreManager.Main.TakeDamage(openSlots * 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.z > 50)
            Destroy();
        // A sequence past 50 also passes 10, so it is still scored in the frame it is recycled if
        // it was not scored earlier.
        if (transform.position.z > 10)
            ComputeScore();
    }
}
