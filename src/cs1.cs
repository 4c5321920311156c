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
    int _i = 0;
    bool _isShow1 = true;
    bool _isShow2 = true;
    bool _isShow3 = true;
    public void Btn4()
    {
        foreach (GameObject item in COBList)
        {
            item.SetActive(false);
        }
        COBList[_i].SetActive(true);
        Debug.Log(_i + " " + COBList[_i].name);
        _i++;
        if (_i >= COBList.Count)
        {
            _i = 0;
        }
        
    }
    public void Btn1()
    {
        foreach (GameObject item in OBList)
        {
            if (_isShow1)
            {
                item.SetActive(false);
            }                
            else
            {
                item.SetActive(true);
            }
        }
        _isShow1 = !_isShow1;
    }
    public void Btn2()
    {
        foreach (GameObject item in CanvasList)
        {
            if (_isShow2)
            {
                item.SetActive(false);
            }
            else
            {
                item.SetActive(true);
            }

        }
        _isShow2 = !_isShow2;
    }

    public void Btn3()
    {
        foreach (GameObject item in OList)
        {            
            if (_isShow3)
            {
                item.SetActive(false);
            }
            else
            {
                item.SetActive(true);
            }
        }
        _isShow3 = !_isShow3;
    }
}
