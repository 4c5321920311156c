/*
 * Debug toggles wired to four button handlers: Btn1, Btn2 and Btn3 each show or hide every object
 * in one list, and Btn4 steps through COBList showing one object at a time.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EvlaVia;

using UnityEngine.EventSystems;

public class cs1 : MonoBehaviour
{
    public List<GameObject> OBList;
    public List<GameObject> CanvasList;
    public List<GameObject> OList;
    public List<GameObject> COBList;
    int _cobI = 0;
    /// <summary>
    /// All three toggle flags start true, so the first press of each button hides its list and the
    /// next press shows it again.
    /// </summary>
    bool _isShowOB = true;
    bool _isShowCanvas = true;
    bool _isShowO = true;
    public void Btn4()
    {
        foreach (GameObject item in COBList)
        {
            item.SetActive(false);
        }
        // COBList must hold at least one object or this index throws.
        COBList[_cobI].SetActive(true);
        Debug.Log(_cobI + " " + COBList[_cobI].name);
        // Wraps to 0 after the last entry; with three objects successive presses show 0, 1, 2, 0
        // and so on.
        _cobI++;
        if (_cobI >= COBList.Count)
        {
            _cobI = 0;
        }
        
    }
    public void Btn1()
    {
        foreach (GameObject item in OBList)
        {
            if (_isShowOB)
            {
                item.SetActive(false);
            }                
            else
            {
                item.SetActive(true);
            }
        }
        _isShowOB = !_isShowOB;
    }
    public void Btn2()
    {
        foreach (GameObject item in CanvasList)
        {
            if (_isShowCanvas)
            {
                item.SetActive(false);
            }
            else
            {
                item.SetActive(true);
            }

        }
        _isShowCanvas = !_isShowCanvas;
    }

    public void Btn3()
    {
        foreach (GameObject item in OList)
        {            
            if (_isShowO)
            {
                item.SetActive(false);
            }
            else
            {
                item.SetActive(true);
            }
        }
        _isShowO = !_isShowO;
    }
}
