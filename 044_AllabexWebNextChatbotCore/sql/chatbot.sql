-- Kinds of documents each user works with, told to the chatbot before a conversation (PostgreSQL).
create table if not exists chatbot_user_documents
(
    loginame varchar(128) not null,
    doc_code varchar(128) not null,
    doc_name varchar(256),
    primary key (loginame, doc_code)
);
