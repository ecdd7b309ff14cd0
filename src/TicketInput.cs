namespace TicketRetrievalAPI
{
    /// <summary>
    /// Input of the lookup POST: the document number of the ticket asked for.
    /// </summary>
    public class TicketInput<T>
    {
        public TicketInput(T docNumber)
        {
            DocNumber = docNumber;
        }

        public T DocNumber { get; }
    }
}
