-- Payment transactions as the site sent them: the whole text in transactionquery.
create table transaction_details (
    transactionid serial primary key,
    transactionquery text,
    createddate timestamp not null default now()
);
