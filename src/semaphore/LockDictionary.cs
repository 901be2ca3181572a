/*
 * Tracks running processes per key in a process-wide concurrent map. getLockProcess claims a key:
 * if the key is free, it stores and returns a new entry with the given process and the current
 * local time. If the key is taken, it returns the existing entry unchanged and ignores the process
 * argument. removeProcess frees a key and returns false if it was already free.
 */
using CyviNia.semaphore.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CyviNia.semaphore
{
    public class LockDictionary
    {
        private static volatile ConcurrentDictionary<String, ProcessEntity> listProcess = new ConcurrentDictionary<String, ProcessEntity>();

        public static void setLockProcess(String key, ProcessEntity item)
        {
            listProcess.AddOrUpdate(key,item, (k,v) => item);
        }

        public static ProcessEntity getLockProcess(String guidCompany, ProviderProcess process)
        {
            ProcessEntity processEntity = new ProcessEntity();
            processEntity.process = process;
            // Local time in 24-hour form, so 2:05 pm is written as "14:05:00" after its date.
            processEntity.dateProcess = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return listProcess.GetOrAdd(guidCompany, processEntity);
        }

        public static bool removeProcess(String key)
        {
            ProcessEntity processEntity;
            return listProcess.TryRemove(key,out processEntity);
        }

        public static List<ProcessEntity> getListLock(String guidCompany)
        {
            // Matches keys by ordinal, case-sensitive substring, so every key containing the
            // company text is returned. An empty string returns all entries, and null throws.
            return listProcess.Where(x => x.Key.Contains(guidCompany)).Select(j => j.Value).ToList();
        }
    }
}
