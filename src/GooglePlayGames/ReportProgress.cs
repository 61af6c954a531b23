/*
 * Signature for reporting progress on an item by its id, with a callback that receives a bool
 * result.
 */
using System;
namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
