/*
 * Dossier grid cell, using the base cell's display and click behaviour unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DossierCellUI : CellUI
{
}
