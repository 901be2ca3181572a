/*
 * Holds a key value and its details as two settable strings.
 */
namespace CyviNia.semaphore.Entities
{
   public  class ProcessDataEntity
    {
        public string keyValue { get; set; }
        public string details { get; set; }
    }
}
