namespace CyviNia.semaphore.Entities
{
   /// <summary>
   /// Process held under a lock in LockDictionary and the local time it was claimed.
   /// </summary>
   public class ProcessEntity
    {
        public ProviderProcess process { get; set; }
        public string dateProcess { get; set; }
    }
}
