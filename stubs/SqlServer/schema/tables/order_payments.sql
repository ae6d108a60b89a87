-- Payments by cheque of an order (orderid, an order_details row): paymentamount paid, pendingamount still owed.
create table order_payments (
    paymentid serial primary key,
    orderid int not null,
    paymentamount numeric(12, 2),
    pendingamount numeric(12, 2),
    chequeno varchar(100),
    userid int,
    paymentdate timestamp not null default now()
);
