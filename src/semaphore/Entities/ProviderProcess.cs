namespace CyviNia.semaphore.Entities
{
   /// <summary>
   /// Processes that run under a lock.
   /// </summary>
   public enum ProviderProcess
    {
        RESTORE_COMPANY
    }
}
