/*
 * Rebuilds the inherited _mecanicsList on each Init. It always takes every entry of _mecanics,
 * then one randomly chosen entry from each of one or more lists drawn at random from _ld and
 * _bonus.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
  public class CategorizedWorldEntry:WorldEntry
  {
#pragma warning disable 649
    [Header ("Categories")]
    [SerializeField]
    MecanicList _ld;

    [SerializeField]
    MecanicList _mecanics;

    [SerializeField]
    MecanicList _bonus;
#pragma warning restore 649

    public override void Init (RandomGenerator rand)
    {
      _mecanicsList.Clear ();

      List<MecanicList> allMecanicsList = new List<MecanicList> ();
      allMecanicsList.Add (_ld);
      allMecanicsList.Add (_bonus);

      // How many lists to draw from is picked with the list count as the base of the upper bound,
      // so it can never need more lists than exist.
      int nextMecanicToRetrieve = rand.Next (1, allMecanicsList.Count + 1);

      for (int i = 0; i < _mecanics.Count; i++)
        _mecanicsList.Add (_mecanics [i]);

      for (int i = 0; i < nextMecanicToRetrieve; i++) {
        int nextMecanicsList = rand.Next (allMecanicsList.Count);
        int nextMecanic = rand.Next (allMecanicsList [nextMecanicsList].Count);

        _mecanicsList.Add (allMecanicsList [nextMecanicsList] [nextMecanic]);

        // Removing the list just drawn from means no category contributes twice and later indices
        // are drawn from the shrinking list.
        allMecanicsList.RemoveAt (nextMecanicsList);
      }
    }
  }
}
