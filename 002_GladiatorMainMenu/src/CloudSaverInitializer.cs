/*
 * Runs the cloud-save startup chain: connect, load title data, then load user data.
 * FinishedLoading is set when the chain ends, when the connection fails, or right away when cloud
 * saving is off, so anything waiting on it is released in each case.
 */
using UnityEngine;

public class CloudSaverInitializer : MonoBehaviour
{
    public bool FinishedLoading { get; private set; }

    public void StartSaverInitializer(CloudSaveType cloudSaveType = CloudSaveType.DontCloudSave)
    {
        if (cloudSaveType == CloudSaveType.DontCloudSave)
        {
            FinishedLoading = true;
            return;
        }

        var saverAdapter = new GameDataCloudSaverAdapter();

        CloudSaver.InitializeAndConnect(saverAdapter, cloudSaveType, () =>
        {
            // Successfull connection
            CloudSaver.LoadAppData(() =>
            {
                Debug.Log("Title Data loaded");
                // User data loads only after the title-data step has reported back.
                CloudSaver.LoadData(() =>
                {
                    FinishedLoading = true;
                });
            });
        }, error =>
        {
            // case in which we don't have connection to the server.
            FinishedLoading = true;
        });
    }
}
