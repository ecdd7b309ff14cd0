namespace TicketRetrievalAPI
{
    /// <summary>
    /// Body of the lookup POST: holds its input under "Request".
    /// </summary>
    public class TicketRequest<T>
    {
        public TicketRequest(T request)
        {
            Request = request;
        }

        public T Request { get; }
    }
}
