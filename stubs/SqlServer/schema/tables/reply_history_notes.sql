-- Replies and notes on a message (messagehistoryid, a call_addons_history row of the button type buttontype);
-- replyemailids the comma-separated emails the reply went to, issender whether the sender wrote it.
create table reply_history_notes (
    replyid serial primary key,
    messagehistoryid int not null,
    buttontype varchar(100),
    notes text,
    replyemailids text,
    userid int,
    issender boolean not null default false,
    createddate timestamp not null default now()
);
