-- Commissions of sales persons on orders (orderid): percentage of the billable amount, commissionamount the sum.
create table sales_reports (
    reportid serial primary key,
    orderid int,
    ordertotal numeric(12, 2),
    billableamount numeric(12, 2),
    salespersonid int not null,
    commissionamount numeric(12, 2),
    userid int,
    transactiondate timestamp,
    percentage int,
    createddate timestamp not null default now()
);
